/*
 * Ends the plough mission once fewer than leftBehind Piece-tagged objects remain, checked once a
 * second, and uses its trigger to demand a tractor with a plough attached.
 */
using UnityEngine;

public class CheckRequirmentsForPlogh : MonoBehaviour
{

    UIScript canvasScript;
    float time;
    public int leftBehind;
    // Use this for initialization
    void Start()
    {
        canvasScript = GameObject.FindGameObjectWithTag("Canvas").GetComponent<UIScript>();
        time = 1;
    }

    // Update is called once per frame
    void Update()
    {
        time -= Time.deltaTime;
        if (time < 0)
        {
            time = 1;
            if (GameObject.FindGameObjectsWithTag("Piece").Length < leftBehind)
            {
                GameObject.FindGameObjectWithTag("Canvas").GetComponent<UIScript>().Dia_Success();
            }
        }
    }

	/// <summary>
	/// A tractor with the plough flag disables this box collider, so the trigger stops reporting
	/// entries; anything else shows a seven-second hint.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(other.transform.root.name == "Tractor")
		{
			if(!other.transform.root.GetComponent<BackSideMachinePicker>().isPlogh)
			{
				canvasScript.ShowInfo("Attach Plough",7);
			}
			else
			{
				GetComponent<BoxCollider>().enabled=false;
			}
		}
		else
		{
			canvasScript.ShowInfo("Bring Tracter",7);
		}
	}
}
