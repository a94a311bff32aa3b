// Stand-in for the ad service (an outside SDK): it prints what it would show, and lasts from level to level.
using UnityEngine;

public enum Location { MoreGames }

public class AdsManager : MonoBehaviour {

	public static AdsManager Instance;

	void Awake(){
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void ShowAds(Location location){
		Debug.Log("ads: " + location);
	}

	public bool ShowRewardedVideo(){
		Debug.Log("ads: rewarded video");
		return true;
	}
}
