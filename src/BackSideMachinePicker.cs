/*
 * Detects a farm implement behind the vehicle and attaches or detaches it on request. Update casts
 * a short ray backward; a hit on a Plough, Sprayer, Seeder or Wartner tag stores the implement,
 * its mount point and a type flag, and shows the pick button on UIScript. PickObject, called
 * through UIScript, switches between attaching and detaching. The type flags stay set while an
 * implement is attached, and the job trigger scripts read them. After attaching, the component
 * disables itself until UIScript re-enables it when the player enters the vehicle.
 */
using UnityEngine;

public class BackSideMachinePicker : MonoBehaviour
{
    public Vector3 offset;
    public float maxDistance = .5f;

    public Transform machineRoot;
    public Transform ploughPicker;
    public Transform sprayerPicker;
    public Transform seederPicker;
    public Transform waterPicker;
    RaycastHit hit;
    Ray ray;
    /// <summary>
    /// True while an implement is attached; while it is set, Update no longer replaces implement or
    /// whereToSet.
    /// </summary>
    public bool isPicked;
    /// <summary>
    /// These flags are cleared on detach, or when nothing is attached and the ray finds nothing
    /// pickable.
    /// </summary>
    public bool isPlogh;
    public bool isSeeder;
    public bool isSprayer;
    public bool isWater;
    Animator anim;
    Transform implement;
    Transform whereToSet;
    UIScript canvasScript;
    // Use this for initialization
    void Start()
    {
        isPicked = false;
        isSeeder = isSprayer = isPlogh = isWater = false;
        // machineRoot must carry an Animator, and an object tagged Canvas must hold UIScript.
        anim = machineRoot.GetComponent<Animator>();
        canvasScript = GameObject.FindGameObjectWithTag("Canvas").GetComponent<UIScript>();
    }

    // Update is called once per frame
    void Update()
    {
        // The ray starts at position plus offset in world axes, points backward and reaches at
        // most maxDistance units.
        ray = new Ray(transform.position + offset, -transform.forward);
        if (Physics.Raycast(ray, out hit, maxDistance))
        {
            if (hit.transform != null)
            {
                if (hit.transform.tag == "Plough" && !isPicked)
                {
                    implement = hit.transform;
                    whereToSet = ploughPicker;
                    isPlogh = true;
                    canvasScript.ShowPickButton();
                }
                else if (hit.transform.tag == "Sprayer" && !isPicked)
                {
                    implement = hit.transform;
                    whereToSet = sprayerPicker;
                    isSprayer = true;
                    canvasScript.ShowPickButton();
                }
                else if (hit.transform.tag == "Seeder" && !isPicked)
                {
                    implement = hit.transform;
                    whereToSet = seederPicker;
                    isSeeder = true;
                    canvasScript.ShowPickButton();
                }
                else if (hit.transform.tag == "Wartner" && !isPicked)
                {
                    implement = hit.transform;
                    whereToSet = waterPicker;
                    isWater = true;
                    canvasScript.ShowPickButton();
                }
                else if (!isPicked)
                {
                    canvasScript.HidePickButton();
                    isSeeder = isSprayer = isPlogh = isWater = false;
                }
            }
        }
        else
      if (!isPicked)
        {
            canvasScript.HidePickButton();
            isSeeder = isSprayer = isPlogh = isWater = false;
        }
        else
        {
            canvasScript.ShowPickButton();
        }
    }


    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        // Draws the same ray as Update in the editor; its drawn length is the unit direction, not
        // maxDistance.
        ray = new Ray(transform.position + offset, -transform.forward);
        Gizmos.DrawRay(ray);
    }

    public void PickObject()
    {
        if (!isPicked)
        {
            isPicked = true;
            // implement and whereToSet come from the last ray hit, so PickObject needs a prior hit or
            // implement is null.
            implement.GetComponent<Rigidbody>().isKinematic = true;
            anim.SetTrigger("DownMachine");
            // Position and rotation are set before the implement is parented to machineRoot, and
            // the parent assignment keeps the resulting world pose.
            implement.localPosition = whereToSet.position;
            implement.localRotation = whereToSet.rotation;
            implement.parent = machineRoot;
            canvasScript.SetDetach();
            // After 0.2 seconds ShowAnimButtons swaps the pick button for the lift buttons and
            // disables this component.
            Invoke("ShowAnimButtons", .2f);
        }
        else if (isPicked)
        {
            isPicked = false;
            isSeeder = isSprayer = isPlogh = isWater = false;
            // Detaching re-enables the box collider, restores physics and unparents the implement
            // so it drops where it is.
            implement.GetComponent<BoxCollider>().enabled = true;
            implement.GetComponent<Rigidbody>().isKinematic = false;
            implement.parent = null;
            canvasScript.HideAnimButton();
            canvasScript.SetAttach();
            // The implement falls with physics for 0.5 seconds, then is frozen again by FreezeImplement.
            Invoke("FreezeImplement", .5f);
        }
    }
    void ShowAnimButtons()
    {
        canvasScript.HidePickButton();
        canvasScript.ShowAnimButton();
        GetComponent<BackSideMachinePicker>().enabled = false;
    }
	
	void FreezeImplement()
	{
		implement.GetComponent<Rigidbody>().isKinematic = true;
	}
}
