/*
 * Drives the in-game HUD and mission flow. Awake picks a time limit in seconds, a cash reward and
 * an intro message from the scene's build index. Update counts the limit down and shows the failed
 * dialog when it runs out. Dia_Success, called by the job scripts, stops the clock, and five
 * seconds later WaitToComplete freezes the game, saves progress and pays the reward. Buttons are
 * relayed to the vehicle: SetInCar must come before EnterInCar, and PickObject and the lift
 * methods go to the tractor's BackSideMachinePicker and its Animator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
				
public class UIScript : MonoBehaviour
{
    /// <summary>
    /// Static, so it survives scene loads and the ad rotation continues across levels, cycling from
    /// 0 to 5.
    /// </summary>
    static int Counter;
    public GameObject Particles;
    public Text DayTimeText;
    int score;
    float time;
    public Text timeText;
    public Sprite detach;
    public Sprite attach;
    public GameObject btn_pause, dia_pause, dia_success, dia_failed, fadePanel;
    public GameObject infoDia;
    public GameObject doorButton, pickButton, animButtons;
    GameObject rootOfPlayer;
    GameObject carToEnter;
    GameObject personControls;
    /// <summary>
    /// True while the player is in the vehicle; EnterInCar flips it on each call.
    /// </summary>
    bool isInVehicle;
    bool isCompleted;
    Text infoText;
    Animator machineAnim;
    BackSideMachinePicker backMachine;
    public static int adsCounter;
    AsyncOperation ao;

    private void Awake()
    {
        AudioListener.volume = 1;
        loadingScreenBG.SetActive(false);
        // infoText must be found before the ShowInfo calls below, which write to it.
        infoText = infoDia.transform.GetChild(0).GetComponent<Text>();
        // Each build index from 1 to 12 sets its own limit and reward, and a limit of 360 shows as
        // 06:00. Any other index leaves time at 0, which goes negative on the first Update, so the
        // mission fails on the second frame.
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            time = 360;
            score = 250;
            ShowInfo("Hey ! , Are You Ready To Plough Wheat Crop? ATTACH the Plough Machine And Follow The Map To Plough.", 20);
        }
        else if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            time = 300;
            score = 300;
            ShowInfo("Go To Your WheatCrop And Watering Your Field , Please ATTACH Watering Machine.", 20);
        }
        else if (SceneManager.GetActiveScene().buildIndex == 3)
        {
            time = 200;
            score = 400;
            ShowInfo("Ready For Seeding Your Field , ATTACH Seeding Machine Before Go To Your Field.", 20);
        }
        else if (SceneManager.GetActiveScene().buildIndex == 4)
        {
            time = 240;
            score = 400;
            ShowInfo("Please Spray Your Fields , So you can Save Your Fields From Insects , Please ATTACH Sprayer.", 20);
        }
         else if (SceneManager.GetActiveScene().buildIndex == 5)
        {
            time = 300;
            score = 450;
            ShowInfo("Your Wheat Crop is Ready , Go to Harvest These Crops.", 20);
        }
         else if (SceneManager.GetActiveScene().buildIndex == 6)
        {
            time = 200;
            score = 550;
            ShowInfo("Go to Market To Sale Your Wheat Crops. Follow Direction.", 20);
        }else if (SceneManager.GetActiveScene().buildIndex == 7)
        {
            time = 200;
            score = 350;
            ShowInfo("Hey ! , Are You Ready To Plough Corn Crop? ATTACH the Plough Machine And Follow The Map To Plough.", 20);
        }
        else if (SceneManager.GetActiveScene().buildIndex == 8)
        {
            time = 200;
            score = 400;
            ShowInfo("Go To Your WheatCrop And Watering Your Field , Please ATTACH Watering Machine.", 20);
        }
        else if (SceneManager.GetActiveScene().buildIndex == 9)
        {
            time = 260;
            score = 500;
            ShowInfo("Ready For Seeding Your Field , ATTACH Seeding Machine Before Go To Your Field.", 20);
        }
        else if (SceneManager.GetActiveScene().buildIndex == 10)
        {
            time = 200;
            score = 500;
            ShowInfo("Please Spray Your Fields , So you can Save Your Fields From Insects , Please ATTACH Sprayer.", 20);
        }
         else if (SceneManager.GetActiveScene().buildIndex == 11)
        {
            time = 200;
            score = 500;
            ShowInfo("Your Corn Crop is Ready , Go to Harvest These Crops.", 20);
        }
         else if (SceneManager.GetActiveScene().buildIndex == 12)
        {
            time = 200;
            score = 500;
            ShowInfo("Go to Market To Sale Your Corn Crops. Follow Direction.", 20);
        }
    }


    void Start()
    {
        if (PlayerPrefs.GetInt("ToggleSounds") != 0)
        {
            AudioListener.volume = 1;
        }
        // The dialogs leave timeScale at 0, so the level starts by restoring it.
        Time.timeScale = 1;
        personControls = GameObject.FindGameObjectWithTag("PersonControls");
        // Scenes 6 and 12 skip the Vehicle lookup, so backMachine and machineAnim stay null there,
        // and PickObject, LiftAnimUp and LiftAnimDown must not be used in them.
        if (SceneManager.GetActiveScene().buildIndex != 6 && SceneManager.GetActiveScene().buildIndex != 12)
        {
            backMachine = GameObject.FindGameObjectWithTag("Vehicle").GetComponent<BackSideMachinePicker>();
            machineAnim = backMachine.machineRoot.GetComponent<Animator>();
        }
        // The pick, door and lift buttons start hidden until the picker and car logic show them.
        HidePickButton();
        HideDoorButton();
        HideAnimButton();
    }
    void Update()
    {
        // Once time is negative this runs every frame; with timeScale at 0 the clock no longer
        // moves, so the dialog stays.
        if (time < 0)
        {
            Dia_Failed();
        }
        // Minutes and seconds are taken before subtracting, so 359.4 shows as 05:59. The clock stops
        // once the mission succeeds, so the success delay cannot run it out.
        int minutes = (int)time / 60;
        int seconds = (int)time % 60;
        if (!isCompleted)
        {
            time -= Time.deltaTime;
        }
        timeText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
        // Shows the device's local date and time in the default format.
        DayTimeText.text = DateTime.Now.ToString();
    }

    public void ShowFadePanel()
    {
        fadePanel.SetActive(true);
    }

    public void Dia_Success()
    {
        // Objects named GamePlay and CompleteSound must exist; the level music is swapped for the
        // completion sound.
        GameObject.Find("GamePlay").GetComponent<AudioSource>().enabled = false;
        GameObject.Find("CompleteSound").GetComponent<AudioSource>().enabled = true;
        btn_pause.SetActive(false);
        isCompleted = true;

        Particles.SetActive(true);
        // The five-second wait runs on scaled time while the particles play, before WaitToComplete
        // freezes the game.
        Invoke("WaitToComplete", 5.0f);
    }
    int successCount = 0;
    void WaitToComplete()
    {
        dia_success.SetActive(true);
        // Freezing time also halts any Invoke still pending.
        Time.timeScale = 0;
        AudioListener.volume = 0;
        // successCount limits vibration and unlock to one run per scene load, even if success
        // fires again.
        if (successCount == 0)
        {
            Handheld.Vibrate();
            // Progress only rises: finishing build index 4 with opl at 3 stores 4, while replaying
            // index 2 leaves it unchanged. A scene named Level12 never writes it.
            if (Application.loadedLevelName != "Level12" && PlayerPrefs.GetInt("opl") < Application.loadedLevel)
            {
                PlayerPrefs.SetInt("opl", Application.loadedLevel);
            }

            successCount++;
        }
        // Cash is added on every call, outside the successCount guard.
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + score);
    }

    public void Dia_Failed()
    {
        AudioListener.volume = 0;
        Time.timeScale = 0;
        dia_failed.SetActive(true);
    }

    public void Dia_Paused()
    {
        AudioListener.volume = 0;
        Time.timeScale = 0;
        dia_pause.SetActive(true);
    }


    public void Btn_MainMenu()
    {
        AudioListener.volume = 0;
        Application.LoadLevel("Main Menu");
        Ads();
    }

    public void EnterInCar()
    {
        // With an implement attached the lift buttons are shown, but the exit branch below hides
        // them again, so they stay only when entering.
        if (carToEnter.GetComponent<BackSideMachinePicker>() != null && carToEnter.GetComponent<BackSideMachinePicker>().isPicked)
        {
            ShowAnimButton();
        }
        ShowFadePanel();
        // Entering re-enables the picker so its raycast runs again, passes the player root to the
        // car controller through an Act message, and hides the on-foot controls.
        if (!isInVehicle)
        {
            if (carToEnter.GetComponent<BackSideMachinePicker>() != null)
            {
                carToEnter.GetComponent<BackSideMachinePicker>().enabled = true;
            }
            carToEnter.GetComponentInParent<RCC_CarControllerV3>().SendMessage("Act", rootOfPlayer, SendMessageOptions.DontRequireReceiver);
            carToEnter.GetComponentInParent<RCC_EnterExitCar>().GetIn();
            isInVehicle = true;
            personControls.SetActive(false);
        }
        else
        {
            // Leaving disables the picker so its Update stops raycasting; the attached implement
            // and its flags are unchanged.
            if (carToEnter.GetComponent<BackSideMachinePicker>() != null)
            {
                carToEnter.GetComponent<BackSideMachinePicker>().enabled = false;
            }
            carToEnter.GetComponentInParent<RCC_EnterExitCar>().GetOut();
            HideAnimButton();
            HideDoorButton();
            HidePickButton();
            personControls.SetActive(true);
            isInVehicle = false;
        }
    }

    /// <summary>
    /// Stores the car and player root that EnterInCar uses, so it must be called before EnterInCar.
    /// </summary>
    public void SetInCar(GameObject car, GameObject playerRoot)
    {
        carToEnter = car;
        rootOfPlayer = playerRoot;
    }
    public void ShowDoorButton()
    {
        doorButton.SetActive(true);
    }
    public void ShowPickButton()
    {
        pickButton.SetActive(true);
    }
    public void ShowAnimButton()
    {
        animButtons.SetActive(true);
    }
    public void HideDoorButton()
    {
        doorButton.SetActive(false);
    }
    public void HidePickButton()
    {
        pickButton.SetActive(false);
    }
    public void HideAnimButton()
    {
        animButtons.SetActive(false);
    }
    public void PickObject()
    {
        // Switches between attaching and detaching the implement in range.
        backMachine.PickObject();
    }
    public void LiftAnimUp()
    {
        // Fires on the same Animator that BackSideMachinePicker triggers DownMachine on when it
        // attaches an implement.
        machineAnim.SetTrigger("UpMachine");
    }
    public void LiftAnimDown()
    {
        machineAnim.SetTrigger("DownMachine");
    }

    public void SetDetach()
    {
        pickButton.GetComponent<Image>().sprite = detach;
        // SetNativeSize resizes the button to the new sprite's pixel dimensions.
        pickButton.GetComponent<Image>().SetNativeSize();
    }
    public void SetAttach()
    {
        pickButton.GetComponent<Image>().sprite = attach;
        pickButton.GetComponent<Image>().SetNativeSize();
    }
    public void Btn_Paused()
    {
        Dia_Paused();
    }

    /// <summary>
    /// Returns to LevelSelection with time running again, then advances the ad rotation.
    /// </summary>
    public void Btn_Restart()
    {
        Time.timeScale = 1;
		SceneManager.LoadScene("LevelSelection");
		Ads();
    }

    public void Btn_Resume()
    {
        AudioListener.volume = 1;
        Time.timeScale = 1;
        dia_pause.SetActive(false);
    }
    public void Btn_Next()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("LevelSelection");

        Ads();
    }
    public void BtnOk()
    {
        Time.timeScale = 1f;
    }
    public void BtnLevels()
    {
        SceneManager.LoadScene("LevelSelection");
        Ads();
    }




    /// <summary>
    /// Awake hides this object, so it must be assigned before the scene starts.
    /// </summary>
    public GameObject loadingScreenBG;

    public void LoadTheLevel(int buildIndex)
    {
        loadingScreenBG.SetActive(true);
        StartCoroutine(LoadLevelWithRealProgressBar(buildIndex));
    }

    IEnumerator LoadLevelWithRealProgressBar(int buildIndex)
    {
        ao = SceneManager.LoadSceneAsync(buildIndex);
        // With activation allowed, the scene switches as soon as loading ends; the coroutine
        // yields one frame and never reads progress.
        ao.allowSceneActivation = true;
        yield return null;
    }
    /// <summary>
    /// Each call schedules its own hide, so an earlier pending hide can cut a later message short:
    /// a 20-second message at 0 s and a 7-second one at 15 s both close at 20 s.
    /// </summary>
    public void ShowInfo(string message, float seconds)
    {
        infoText.text = message;
        infoDia.SetActive(true);
        Invoke("HideInfoDia", seconds);
    }
    void HideInfoDia()
    {
        infoDia.SetActive(false);
    }

    void Ads()
    {
        // Calls one ad method per invocation in a fixed order, then moves Counter on, returning it
        // to 0 after the sixth. The object tagged Tribech must exist in the current scene.
        if (Counter == 0)
        {
            GameObject.FindGameObjectWithTag("Tribech").GetComponent<AdsCallingScript>().AdmobCall();
            Counter++;
        }
        else if (Counter == 1)
        {
            GameObject.FindGameObjectWithTag("Tribech").GetComponent<AdsCallingScript>().UnityCall();
            Counter++;
        }
        else if (Counter == 2)
        {
            GameObject.FindGameObjectWithTag("Tribech").GetComponent<AdsCallingScript>().ChartboostCall();
            Counter++;
        }
        else if (Counter == 3)
        {
            GameObject.FindGameObjectWithTag("Tribech").GetComponent<AdsCallingScript>().AdcolonyCall();
            Counter++;
        }
        else if (Counter == 4)
        {
            GameObject.FindGameObjectWithTag("Tribech").GetComponent<AdsCallingScript>().ApplovinCall();
            Counter++;
        }
        else if (Counter == 5)
        {
            GameObject.FindGameObjectWithTag("Tribech").GetComponent<AdsCallingScript>().VungleCall();
            Counter = 0;
        }
    }
}
