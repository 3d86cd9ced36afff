/*
 * Opens a shop panel when the Farmer enters this trigger and lets the player buy a tracter and a
 * harvester once each. Purchases are saved as PlayerPrefs flags. CheckIfVehiclesToIns spawns each
 * owned vehicle at its spawn point, both at Start and right after a purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Shop : MonoBehaviour
{
    public GameObject shopPanel;
    public GameObject okDia;

    public GameObject shopCanvas;

    public Text okText;

    public GameObject tracter;
    public GameObject harvester;


    public Transform tracterInsPos;
    public Transform harvesterinsPos;

    /// <summary>
    /// Guard flags so each vehicle is spawned at most once per scene load, even though
    /// CheckIfVehiclesToIns runs again after every purchase.
    /// </summary>
    bool isTracterIns;
    bool isHarvesterIns;

    void Start()
    {
        shopPanel.SetActive(false);
        shopCanvas.SetActive(false);
        okDia.SetActive(false);

        isTracterIns = isHarvesterIns = false;

        CheckIfVehiclesToIns();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.tag == "Farmer")
        {
            shopCanvas.SetActive(true);
            shopPanel.SetActive(true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.transform.root.tag == "Farmer")
        {
            shopCanvas.SetActive(false);
            shopPanel.SetActive(false);
        }
    }

    void Update()
    {
        // Holding Delete clears every PlayerPrefs key, including both purchase flags, while
        // vehicles already spawned stay in the scene.
        if (Input.GetKey(KeyCode.Delete))
        {
            PlayerPrefs.DeleteAll();
        }
    }

    public void Back()
    {
        // Hides only the canvas, and shopPanel keeps its state until the next trigger exit or
        // purchase.
        shopCanvas.SetActive(false);
    }

    public void BuyTracter()
    {
        // A missing key reads as 0, so a first-time player can buy.
        if (PlayerPrefs.GetInt("Tracter") < 1)
        {
            ShowOkDia("Congratulations ! You have just bought Tracter.");
            PlayerPrefs.SetInt("Tracter", 1);
            // Spawns the tracter straight away instead of waiting for the next scene load.
            CheckIfVehiclesToIns();
            shopPanel.SetActive(false);
        }
        else
        {
            ShowOkDia("You have already Purchased Tracter. Lets Start Farming");
        }
    }

    public void BuyHarvester()
    {
        if (PlayerPrefs.GetInt("Harvester") < 1)
        {
            ShowOkDia("Congratulations ! You have just bought Harvester.");
            PlayerPrefs.SetInt("Harvester", 1);
            CheckIfVehiclesToIns();
            shopPanel.SetActive(false);
        }
        else
        {
            ShowOkDia("You have already Purchased Harvester. Lets Start Farming");
        }
    }

    void ShowOkDia(string txt)
    {
        okText.text = txt;
        okDia.SetActive(true);
    }
    public void HideOk()
    {
        okDia.SetActive(false);
        shopPanel.SetActive(false);
    }

    void CheckIfVehiclesToIns()
    {
        //Tracter to instantiate
        if (PlayerPrefs.GetInt("Tracter") > 0 && !isTracterIns)
        {
            isTracterIns = true;
            Instantiate(tracter, tracterInsPos.position, tracterInsPos.rotation);
        }

        if (PlayerPrefs.GetInt("Harvester") > 0 && !isHarvesterIns)
        {
            isHarvesterIns = true;
            Instantiate(harvester, harvesterinsPos.position, harvesterinsPos.rotation);
        }
    }
}
