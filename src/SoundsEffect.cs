/*
 * Reacts to machines passing through this trigger. Any object whose root is tagged Vehicle plays
 * the attached audio while inside. The collider's own tag chooses which particle object is shown
 * until it leaves. Exit mirrors the checks made on enter, so an effect switched on by a tag is
 * switched off by the same tag.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class SoundsEffect : MonoBehaviour
{

    AudioSource source;
    public GameObject WheatParticles;
    public GameObject PloughParticles;
    public GameObject WateringParticles;
    public GameObject SprayParticles;
    public GameObject SeedParticles;

    void Start()
    {
        source = GetComponent<AudioSource>();
        // Keeps the source silent until a vehicle enters, even if it started playing on awake.
        source.Pause();
    }

    void OnTriggerEnter(Collider other)
    {
        // Uses the root tag, so any child collider of a vehicle counts, while the particle checks
        // below use the collider's own tag.
        if (other.transform.root.tag == "Vehicle")
        {

            source.Play();
        }
        if (other.transform.tag == "Harvester")
        {
            WheatParticles.SetActive(true);
        }

        if (other.transform.tag == "Plough")
        {
            print("Plough Machine");
            PloughParticles.SetActive(true);
        }

        if (other.transform.tag == "Sprayer")
        {
            print("Watering Machine");
            // In build indexes 3 and 9 a Sprayer shows seed particles instead of watering ones,
            // and exit repeats the same test so the matching object is hidden.
            if (SceneManager.GetActiveScene().buildIndex == 3 || SceneManager.GetActiveScene().buildIndex == 9)
            {
                SeedParticles.SetActive(true);
            }
            else
            {
                WateringParticles.SetActive(true);
            }
        }
        if (other.transform.tag == "Wartner")
        {
            print("Watering Machine");
            SprayParticles.SetActive(true);
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.transform.root.tag == "Vehicle")
        {
            source.Pause();
        }
        if (other.transform.tag == "Harvester")
        {
            WheatParticles.SetActive(false);
        }

        if (other.transform.tag == "Plough")
        {
            PloughParticles.SetActive(false);
        }

        if (other.transform.tag == "Sprayer")
        {
            if (SceneManager.GetActiveScene().buildIndex == 3 || SceneManager.GetActiveScene().buildIndex == 9)
            {
                SeedParticles.SetActive(false);
            }
            else
            {
                WateringParticles.SetActive(false);
            }
        }
        if (other.transform.tag == "Wartner")
        {
            SprayParticles.SetActive(false);
        }
    }
}
