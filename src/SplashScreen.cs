/*
 * Restores volume and time scale, which the five-second Invoke needs in order to fire, then loads
 * Main Menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour {


    void Start()
    {
        AudioListener.volume = 1;
        Time.timeScale = 1;
        Invoke("LoadMainMenu", 5.0f);
    }

    void LoadMainMenu()
    {
        SceneManager.LoadScene("Main Menu");
    }
}
