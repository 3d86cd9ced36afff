/*
 * About every offsetTime seconds, checks whether any Wheat-tagged objects remain and, once none
 * do, calls Dia_Success on the Canvas object's UIScript.
 */
using UnityEngine;

public class HarvestingWheat : MonoBehaviour
{
    public GameObject[] wheats;
    float timeDelay;
    public float offsetTime = 1.0f;
  
    void Update()
    {
        timeDelay -= Time.deltaTime;
        if (timeDelay < 0)
        {
            timeDelay = offsetTime;
            if (GameObject.FindGameObjectsWithTag("Wheat").Length < 1)
            {
                GameObject.FindGameObjectWithTag("Canvas").GetComponent<UIScript>().Dia_Success();
            }
        }
       
    }

}
