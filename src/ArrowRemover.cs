/*
 * Hides the arrow once this object has a parent, checking after one second and then every two
 * seconds, then disables itself; with no arrow assigned it disables at Start.
 */
using UnityEngine;

public class ArrowRemover : MonoBehaviour {

    public GameObject arrow;
    float time = 1;
	// Use this for initialization
	void Start ()
    {
        if (arrow == null)
        {
            GetComponent<ArrowRemover>().enabled = false;
        }
   	}
	
	// Update is called once per frame
	void Update ()
    {
        time -= Time.deltaTime;
        if (time < 0)
        {
            time = 2;
            if (transform.parent != null && arrow != null)
            {
                arrow.SetActive(false);
                GetComponent<ArrowRemover>().enabled = false;
            }
        }
	}
}
