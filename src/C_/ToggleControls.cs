/*
 * Loads the saved control type into the matching UI toggle and saves new choices made by the
 * player. When the player confirms, it passes the choice to the game's controller.
 */
using UnityEngine;

public class ToggleControls : MonoBehaviour {

	public GameObject toggleGSensor;
	public GameObject toggleArrows;
	public GameObject toggleWheel;

	private int controlType;
	private bool isInit;

	void Awake(){
		if(PlayerPrefs.HasKey("ControlType")){
			controlType = PlayerPrefs.GetInt("ControlType");
		}
		// A missing or out-of-range saved value falls back to 0.
		if(controlType > 2 || controlType < 0)
			controlType = 0;
		switch(controlType){
		case 0:
			toggleGSensor.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
			break;
		case 1:
			toggleArrows.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
			break;
		case 2:
			toggleWheel.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
			break;
		}
		isInit = true;
	}

	public void OnSelectControls(int type){
		// Setting isOn in Awake can raise toggle events; until isInit is set, calls here are
		// ignored and nothing is saved.
		if(isInit){
			if(type > 2 || type < 0)
				type = 0;
			PlayerPrefs.SetInt("ControlType", type);
			controlType = type;
		}
	}

	public void OnBtnOkSelectedControls(){
		GameController gameCtrl = GameObject.FindGameObjectWithTag("MAIN").GetComponent<GameController>();
		gameCtrl.SetControlType(controlType);
	}
}
