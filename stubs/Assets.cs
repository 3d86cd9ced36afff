// Stand-ins for the car-controller asset (RCC_CarControllerV3, RCC_EnterExitCar) and for the game's ad
// calls (AdsCallingScript): the vehicle's speed from how far it moved, getting in and out, and a printed
// line for each ad. The asset and the ad services are not rebuilt.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    /// <summary>Speed in km/h, worked out each frame from how far the vehicle moved.</summary>
    public float speed;
    Vector3 lastPosition;

    void Start()
    {
        lastPosition = transform.position;
    }

    void Update()
    {
        if (Time.deltaTime > 0)
            speed = Vector3.Distance(lastPosition, transform.position) / Time.deltaTime * 3.6f;
        lastPosition = transform.position;
    }
}

public class RCC_EnterExitCar : MonoBehaviour
{
    /// <summary>Where the person is set down, from the vehicle's position.</summary>
    public Vector3 getOutOffset = new Vector3(-4, 0, 0);
    GameObject person;

    void Act(GameObject player)
    {
        person = player;
    }

    public void GetIn()
    {
        person.SetActive(false);
    }

    public void GetOut()
    {
        person.transform.position = transform.position + getOutOffset;
        person.SetActive(true);
    }
}

public class AdsCallingScript : MonoBehaviour
{
    public void AdmobCall() => print("ad: Admob");
    public void UnityCall() => print("ad: Unity");
    public void ChartboostCall() => print("ad: Chartboost");
    public void AdcolonyCall() => print("ad: AdColony");
    public void ApplovinCall() => print("ad: AppLovin");
    public void VungleCall() => print("ad: Vungle");
}
