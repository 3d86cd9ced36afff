/*
 * Tracks a spraying job in a trigger zone. A tractor with the sprayer flag starts the job and
 * shows a progress bar, time spent inside above speed 10 fills the bar, and a once-a-second check
 * reports success when it is full.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckRequirmentsForSpray : MonoBehaviour
{

    UIScript canvasScript;
    float time;
    RCC_CarControllerV3 carController;
    bool canDoJob;
    public Image sprayerImage;
    // Use this for initialization
    void Start()
    {
        canDoJob = false;
        sprayerImage.fillAmount = 0;
        sprayerImage.gameObject.SetActive(false);
        canvasScript = GameObject.FindGameObjectWithTag("Canvas").GetComponent<UIScript>();
        time = 1;
    }

    // Update is called once per frame
    void Update()
    {
        time -= Time.deltaTime;


        if (time < 0)
        {
            time = 1;
            // fillAmount is clamped to 1, so the bar reaches exactly 1 and this equality can hold.
            if (sprayerImage.fillAmount == 1)
            {
                canvasScript.Dia_Success();
            }
        }
       
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.name == "Tractor")
        {
            if (!other.transform.root.GetComponent<BackSideMachinePicker>().isSprayer)
            {
                canvasScript.ShowInfo("Attach Spray Tank", 7);
            }
            else
            {
                canDoJob = true;
                sprayerImage.gameObject.SetActive(true);
                // The car controller is cached only here, and OnTriggerStay reads its speed, so
                // canDoJob is set together with it.
                carController = other.transform.root.GetComponent<RCC_CarControllerV3>();
            }
        }
        else
        {
            canvasScript.ShowInfo("Bring Tractor", 7);
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (canDoJob && carController.speed > 10)
        {
            // Adding deltaTime/100 fills the bar in 100 seconds above speed 10; after 50 seconds
            // it reads 0.5.
            sprayerImage.fillAmount += Time.deltaTime / 100;
        }
    }
    void OnTriggerExit(Collider other)
    {
        // Only the tractor leaving stops the job and hides the bar.
        if (other.transform.root.name == "Tractor")
        {
            canDoJob = false;
            sprayerImage.gameObject.SetActive(false);
        }
    }
}
