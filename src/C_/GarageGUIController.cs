/*
 * Drives the garage screen's widgets: the lock-and-buy or select state for the shown car, the
 * price label, dialogs that only ever open here, and the money label with a temporary colour
 * flash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GarageGUIController : MonoBehaviour {

	public GameObject selectBtn;
	public GameObject selectLbl;

	public GameObject priceLbl;
	public GameObject buyBtn;
	public GameObject lockIcon;

	public GameObject dialogBuying;
	public GameObject dialogNoMoney;
	public GameObject dialogNoVideo;
	public GameObject dialogFreeCoins;

	public Text moneyTxt;

	private string prefacePrice = "price : ";
	private Color moneyColor;

	void Awake(){
		moneyColor = moneyTxt.color;
	}
	
	public void CarLocked(bool locked){ 
		selectBtn.SetActive(!locked);
		selectLbl.SetActive(false);
		// The price label's parent panel is toggled, not the label itself.
		priceLbl.transform.parent.gameObject.SetActive(locked);
		buyBtn.SetActive(locked);
		lockIcon.SetActive(locked);
	}
	
	public void SetPrice(int price){
		priceLbl.GetComponent<Text>().text = prefacePrice + price;
	}
	
	public void CarSelected(bool selected){
		// The select button and the "selected" label are mutually exclusive.
		selectBtn.SetActive(!selected);
		selectLbl.SetActive(selected);
	}
	
	public void ShowDialogBuying(){
		dialogBuying.SetActive(true);
	}
	
	public void ShowDialogNoMoney(){
		dialogNoMoney.SetActive(true);
	}
	
	public void ShowDialogNoVideo(){
		dialogNoVideo.SetActive(true);
	}
	
	public void ShowDialogFreeCoins(){
		dialogFreeCoins.SetActive(true);
	}

	public void ShowMoney(string message){
		moneyTxt.text = message;
	}

	public void ShowMoney(string message, Color clr){
		moneyTxt.text = message;
		// Stopping by name first restarts the one-second flash, so an older flash cannot restore
		// the colour early.
		StopCoroutine("ChangeColor");
		StartCoroutine("ChangeColor", clr);
	}
	
	IEnumerator ChangeColor(Color clr){
		moneyTxt.color = clr;
		yield return new WaitForSeconds(1);
		moneyTxt.color = moneyColor;
	}

}
