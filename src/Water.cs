/*
 * Calls Dia_Failed on the Canvas UIScript when a Vehicle, Player or Farmer enters this trigger.
 */
using UnityEngine;

public class Water : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

   
    void OnTriggerEnter(Collider other)
    {

        Debug.Log("OnTriggerEnter of water is called...........");
        // The root tag is checked, so a child collider of the vehicle or character also counts.
        if ((other.transform.root.tag == "Vehicle") || (other.transform.root.tag == "Player") || (other.transform.root.tag == "Farmer"))
        {
            Debug.Log("Tags are detected...........");
            GameObject.FindGameObjectWithTag("Canvas").GetComponent<UIScript>().Dia_Failed();
        }
    }
}
