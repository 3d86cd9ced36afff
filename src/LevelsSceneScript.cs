/*
 * Runs the level selection screen. Start resets time scale and volume and unlocks the buttons up
 * to the saved progress. Each LevelN button plays a click, stores its number, shows the loading
 * panel, and after five seconds Levels loads the scene whose build index equals that number. Back
 * follows the same delay, asks the ad component for an ad and returns to the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelsSceneScript : MonoBehaviour
{
    public  static int Counter;
    /// <summary>
    /// Level number chosen by the last button press; Levels reads it when the delayed call fires.
    /// </summary>
    int lev;
    public GameObject[] levels;
    public GameObject Loading;
    // Use this for initialization
    void Start()
    {
        //All menu start the tiem with normal sepeed.
        Time.timeScale = 1;
        //Menu in pe sounds ustomatically full.
        AudioListener.volume = 1;
        // opl holds the highest completed build index and defaults to 0, so a new player gets only
        // levels[0]; after finishing scene 3 it is 3, and levels[0] through levels[3] are
        // unlocked.
        int lastUnlockedLevel = PlayerPrefs.GetInt("opl");
        // The loop runs up to opl inclusive, so levels needs at least opl + 1 entries.
        for (int NoOfLevel = 0; NoOfLevel <= lastUnlockedLevel; NoOfLevel++)
        {
            levels[NoOfLevel].GetComponent<Button>().interactable = true;
        }
	

    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            // R erases every saved preference, including progress, cash and ShowAds.
            PlayerPrefs.DeleteAll();
        }

        // Escape leaves at once, without the click sound or the loading delay.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The scene is named "Main Menu", as BackFunction and the splash load it.
            Application.LoadLevel("Main Menu");
        }
    }
    public void Level1()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
        lev = 1;
        print("Pressed");
        Loading.SetActive(true);
        // Invoke runs on scaled time, and Start set timeScale to 1, so this delay elapses.
        Invoke("Levels", 5.0f);
    }
    public void Level2()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
        lev = 2;
        Loading.SetActive(true);
        Invoke("Levels", 5.0f);
    }
    public void Level3()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
        lev = 3;
        Loading.SetActive(true);
        Invoke("Levels", 5.0f);
    }
    public void Level4()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
        lev = 4;
        Loading.SetActive(true);
        Invoke("Levels", 5.0f);
    }
    public void Level5()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
        lev = 5;
        Loading.SetActive(true);
        Invoke("Levels", 5.0f);
    }
    public void Level6()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
        lev = 6;
        Loading.SetActive(true);
        Invoke("Levels", 5.0f);
    }
    public void Level7()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
        lev = 7;
        Loading.SetActive(true);
        Invoke("Levels", 5.0f);
    }
    public void Level8()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
        lev = 8;
        Loading.SetActive(true);
        Invoke("Levels", 5.0f);
    }
    public void Level9()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
        lev = 9;
        Loading.SetActive(true);
        Invoke("Levels", 5.0f);
    }
    public void Level10()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
        lev = 10;
        Loading.SetActive(true);
        Invoke("Levels", 5.0f);
    }
    public void Level11()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
        lev = 11;
        Loading.SetActive(true);
        Invoke("Levels", 5.0f);
    }
    public void Level12()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
        lev = 12;
        Loading.SetActive(true);
        Invoke("Levels", 5.0f);
    }
    /// <summary>
    /// Maps lev directly to the build index; any value outside 1 to 12 loads nothing.
    /// </summary>
    void Levels()
    {
        #region Singleplayer
        if (lev == 1)
        { 
            print("Loaded");
            SceneManager.LoadScene(1);
        }
		 if (lev == 2)
        {
            SceneManager.LoadScene(2);
        }
        if (lev == 3)
        {
            SceneManager.LoadScene(3);
        }
        if (lev == 4)
        {
            SceneManager.LoadScene(4);
        }
        if (lev == 5)
        {
            SceneManager.LoadScene(5);
        }
        if (lev == 6)
        {
            SceneManager.LoadScene(6);
        }
        if (lev == 7)
        {
            SceneManager.LoadScene(7);
        }
        if (lev == 8)
        {
            SceneManager.LoadScene(8);
        }
        if (lev == 9)
        {
            SceneManager.LoadScene(9);
        }
        if (lev == 10)
        {
            SceneManager.LoadScene(10);
        }
        if (lev == 11)
        {
            SceneManager.LoadScene(11);
        }
        if (lev == 12)
        {
            SceneManager.LoadScene(12);
        }
        #endregion
    }
    public void Back()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
		Loading.SetActive(true);
        Invoke("BackFunction",5.0f);

    }
    void BackFunction()
    {
        // The object tagged Tribech must exist in this scene; its ad call runs before the menu
        // loads.
        GameObject.FindGameObjectWithTag("Tribech").GetComponent<AdsCallingScript>().ChartboostCall();
        Application.LoadLevel("Main Menu");
    }
}
