/*
 * Switches the in-game HUD between control layouts, a control selector and a fully hidden state.
 * It also updates the money and distance labels and spawns floating messages on the canvas.
 * SetControlType remembers the last real layout, so Pause can hide everything and later restore
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GUIController : MonoBehaviour {

	public GameObject restartBtn;
	public GameObject controlType1;
	public GameObject controlType2;
	public GameObject steeringWheel;
	public GameObject steeringButtons;
	public GameObject selectControls;
	public GameObject money;
	public GameObject distance;
	public GameObject floatingMessages;
	public GameObject canvas;
	public GameObject gameOver;
	public GameObject pauseGUI;

	/// <summary>
	/// Holds the last layout index, 0 or above. It stays -1 until a layout is picked, so unpausing
	/// before that brings back the selector.
	/// </summary>
	private int controlTypeIndex = -1;

	private Text moneyTxt;
	private Text distanceTxt;
	private Color moneyColor;

	void Awake(){
		moneyTxt = money.GetComponent<Text>();
		// Captured once so that a colour flash can return the label to its starting colour.
		moneyColor = moneyTxt.color;
		distanceTxt = distance.GetComponent<Text>();
	}

	/// <summary>
	/// -2 hides every control panel, -1 shows only the selector, and 0 to 2 show a layout. Layouts
	/// 1 and 2 share controlType2 and differ only in buttons versus wheel. Other values change
	/// nothing on screen.
	/// </summary>
	public void SetControlType(int type){
		if(type > -1){
			controlTypeIndex = type;
		}
		switch(type){
		case -2:
			controlType1.SetActive (false);
			controlType2.SetActive (false);
			steeringWheel.SetActive (false);
			steeringButtons.SetActive (false);
			selectControls.SetActive (false);
			break;
		case -1:
			controlType1.SetActive (false);
			controlType2.SetActive (false);
			steeringWheel.SetActive (false);
			steeringButtons.SetActive (false);
			selectControls.SetActive (true);
			break;
		case 0:
			controlType1.SetActive (true);
			controlType2.SetActive (false);
			steeringWheel.SetActive (false);
			steeringButtons.SetActive (false);
			selectControls.SetActive (false);
			break;
		case 1:
			controlType1.SetActive (false);
			controlType2.SetActive (true);
			steeringWheel.SetActive (false);
			steeringButtons.SetActive (true);
			selectControls.SetActive (false);
			break;
		case 2:
			controlType1.SetActive (false);
			controlType2.SetActive (true);
			steeringWheel.SetActive (true);
			steeringButtons.SetActive (false);
			selectControls.SetActive (false);
			break;
		}
	}

	public void Pause(bool pause){
		if(!pause){
			SetControlType(controlTypeIndex);
		}
		else{
			SetControlType(-2);
		}
		pauseGUI.SetActive(pause);
	}

	public void ShowMoney(string message){
		moneyTxt.text = message;
	}

	public void ShowMoney(string message, Color clr){
		moneyTxt.text = message;
		// Restarting the coroutine by name cancels an earlier flash, so each new colour gets a
		// full second before reverting.
		StopCoroutine("ChangeColor");
		StartCoroutine("ChangeColor", clr);
	}

	IEnumerator ChangeColor(Color clr){
		moneyTxt.color = clr;
		yield return new WaitForSeconds(1);
		moneyTxt.color = moneyColor;
	}

	public void ShowDistance(string message){
		distanceTxt.text = message;
	}

	public void ShowFloatingMessage(string msg){
		// Each message is a new copy of the prefab, parented to the canvas.
		GameObject go = Instantiate(floatingMessages, Vector3.zero, Quaternion.identity) as GameObject;
		go.transform.SetParent(canvas.transform);
		go.GetComponent<Text>().text = msg;
	}

	public void PlayerLose(){
		SetControlType(-2);
		gameOver.SetActive(true);
	}
}
