/*
 * Spawns a copy of the environment prefab at its own stored pose during Awake.
 */
using UnityEngine;

public class EnviornmnetLoader : MonoBehaviour {

  
	// Use this for initialization
	public GameObject environment;
	void Awake () {
        Instantiate(environment, environment.transform.position, environment.transform.rotation);
	}	
}
