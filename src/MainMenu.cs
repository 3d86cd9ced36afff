/*
 * Main menu buttons: Play opens the LevelSelection scene by name, More and RateUs open fixed web
 * pages in the system's URL handler, and Exit quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {


    AsyncOperation ao;
    public Image soundImage;
    public Sprite soundOn;
    public Sprite soundOff;
    public GameObject loadingScreenBG;
	// Use this for initialization
	void Start ()
    {
        // Restores full volume, since the in-game dialogs and Btn_MainMenu set it to 0.
        AudioListener.volume = 1;
    }
	
	
	public void Play()
    {       
            SceneManager.LoadScene("LevelSelection");
    }
	
	 public void More()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }
    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.farmgame");
    }
    public void Exit()
    {
        Application.Quit();
    }
}
