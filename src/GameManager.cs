/*
 * Resets the three static ad counters to zero when this component starts.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public static int VideoAds_Count;

	



	public static int AdLimit;
	public static int AdsCount=0;
	void Start () {
		AdLimit = 0;
		VideoAds_Count = 0;
		AdsCount = 0;
	
	}
}
