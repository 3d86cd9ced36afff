/*
 * Destroys this plant when a collider tagged Harvester enters its trigger.
 */
using UnityEngine;

public class WheatPlant : MonoBehaviour {

	void OnTriggerEnter (Collider other) {
		if(other.transform.tag =="Harvester"){
			Destroy(gameObject);
		}
	}
}
