using UnityEngine;

public class BuyAdsButton : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
	
		// A positive "ShowAds" value hides this purchase button for good.
		if(PlayerPrefs.GetInt("ShowAds")>0){
			gameObject.SetActive(false);
		}
	}
}
