/*
 * Fills a parking gauge while an object whose root carries whatTag stays inside this trigger, and
 * reports success once the gauge is full.
 */
using UnityEngine.UI;
using UnityEngine;

public class ParkHere : MonoBehaviour {

    public Image parkImage; //the park fill image...
    public string whatTag; //the tag...
    bool check;
    // Use this for initialization
    void Start () {
        check = false;
        parkImage.gameObject.SetActive(false);	
	}
	
	// Update is called once per frame
	void Update () {
        // Image clamps fillAmount to 1, so the gauge reaches exactly 1, and check makes
        // Dia_Success fire only once.
        if (parkImage.fillAmount == 1 && !check)
        {
            check = true;
            GameObject.FindGameObjectWithTag("Canvas").GetComponent<UIScript>().Dia_Success();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.tag==whatTag)
        {
            parkImage.gameObject.SetActive(true);
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.transform.root.tag == whatTag)
        {
            // Grows half a unit per second, so about two seconds of continuous stay fills it.
            parkImage.fillAmount += (Time.deltaTime / 2);
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.transform.root.tag == whatTag)
        {
            parkImage.gameObject.SetActive(false);
            // Leaving resets progress, so parking starts again from empty.
            parkImage.fillAmount = 0;
        }
    }
}
