/*
 * Hides this piece when touched by a collider whose parent is tagged Plough.
 */
using UnityEngine;

public class PloughPiece : MonoBehaviour {

	void OnTriggerEnter (Collider other) {
		if(other.transform.parent != null && other.transform.parent.tag=="Plough"){
            gameObject.SetActive(false);
		}
	}
}
