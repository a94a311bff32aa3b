/*
 * Handles main menu buttons: most load the scene named in the matching public field, one asks
 * AdsManager for its more-games placement, and one opens the Google Play store page.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {

	public string playLevel;
	public string freeRideLevel;
	public string garageLevel;
	public string exitLevel;

	//Game Link For Rate
	public string bundleIdentifier;
	
	public void OnBtnPlay(){
		Application.LoadLevel(playLevel);
	}

	public void OnBtnMore(){
		if(AdsManager.Instance) {
			AdsManager.Instance.ShowAds(Location.MoreGames);
		}
	}
	
	public void OnBtnRate(){
		// The store link is built from bundleIdentifier; an empty identifier only logs a message.
		if(bundleIdentifier != string.Empty && !bundleIdentifier.Equals(string.Empty)){
			string rateLink = "https://play.google.com/store/apps/details?id=" + bundleIdentifier;
			Application.OpenURL(rateLink);
		}else{
			Debug.Log("Google Play Game Link not defined");
		} 
	}

	public void OnBtnGarage(){
		Application.LoadLevel(garageLevel);
	}
	
	public void OnBtnExit(){
		Application.LoadLevel(exitLevel);
	}

	public void OnBtnFreeRide(){
		Application.LoadLevel(freeRideLevel);
	}
}
