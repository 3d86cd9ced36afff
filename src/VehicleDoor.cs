using UnityEngine;

public class VehicleDoor : MonoBehaviour {

    UIScript canvasScript; //the canvas script...
    // Use this for initialization
    void Start () {
        canvasScript = GameObject.FindGameObjectWithTag("Canvas").GetComponent<UIScript>();
	}

    void OnTriggerEnter(Collider other)
    {
        // The farmer at the door may get into this vehicle.
        if (other.transform.root.tag == "Farmer")
        {
            canvasScript.SetInCar(transform.root.gameObject, other.transform.root.gameObject);
            canvasScript.ShowDoorButton();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.transform.root.tag == "Farmer")
        {
            canvasScript.HideDoorButton();
        }
    }
}
