/*
 * Loads a scene five seconds after start, either the fixed levelName or, when readLevelFromPrefs
 * is set, the "playerLevel" scene from PlayerPrefs, falling back to "menu".
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {

	public bool readLevelFromPrefs;
	public string levelName;

	void Start () {
		Invoke("LoadLevel", 5f);
	}

	void LoadLevel (){
		if(!readLevelFromPrefs){
			Application.LoadLevel(levelName);
		}
		else{
			levelName = "menu";
			if(PlayerPrefs.HasKey("playerLevel")) {
				levelName = PlayerPrefs.GetString("playerLevel");
			}
			Application.LoadLevel(levelName);
		}		
	}

	/// <summary>
	/// Passing true cancels the pending timed load; passing false loads at once.
	/// </summary>
	public void WaitAds(bool wait){
		if(wait){
			CancelInvoke ("LoadLevel");
		}
		else{
			LoadLevel ();
		}
	}
}
