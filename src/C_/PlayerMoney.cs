/*
 * Keeps the coin balance in PlayerPrefs together with an MD5 of its text, and shows it through
 * whichever GUI controller shares the GameObject. Awake finds the controllers before Start loads
 * the balance.
 */
using UnityEngine;

public class PlayerMoney : MonoBehaviour {

	public string preface;
	public bool withSound;

	private int money;
	private string clickSound = "coin_bay";
	private GUIController guiCtrl;
	private GarageGUIController garageGuiCtrl;
	
	void Awake () {
		guiCtrl = GetComponent<GUIController>();
		garageGuiCtrl = GetComponent<GarageGUIController>();
	}
	
	void Start () {
		if(withSound){
			// Adds the coin sound source here, and AddMoney plays it only when both withSound and
			// its sound argument are true.
			gameObject.AddComponent<AudioSource>();
			GetComponent<AudioSource>().clip = Resources.Load(clickSound) as AudioClip;
			GetComponent<AudioSource>().playOnAwake = false;
		}
		LoadMoney ();
	}
	
	void LoadMoney(){
		string controlStrMd5_ = null;
		string controlStrMd5 = null;
		string fieldMd5 = Utilities.moneyVerifyField;
		if(PlayerPrefs.HasKey("money")){
			money = PlayerPrefs.GetInt("money");
			controlStrMd5 = Utilities.Md5Sum(money + string.Empty);
		}
		if(PlayerPrefs.HasKey(fieldMd5)){
			controlStrMd5_ = PlayerPrefs.GetString(fieldMd5);
		}
		// When a saved balance exists but its hash is missing or differs from the stored one, the
		// balance is reset to 0 and saved again. With no "money" key the check is skipped and the
		// balance stays 0.
		if(controlStrMd5 != null && !controlStrMd5.Equals(controlStrMd5_)){
			money = 0;
			SaveMoney();
		}
		if(guiCtrl){
			guiCtrl.ShowMoney(preface + string.Empty + money);
		}
		else if(garageGuiCtrl){
			garageGuiCtrl.ShowMoney(preface + string.Empty + money);
		}
	}

	public int GetMoney(){
		return money;
	}
	
	/// <summary>
	/// Takes negative amounts too, which is how purchases are paid. Every change is saved at once
	/// along with its hash, and shown in half-transparent red.
	/// </summary>
	public void AddMoney(int _money, bool sound){
		money += _money;
		SaveMoney();
		if(guiCtrl){
			guiCtrl.ShowMoney(preface + string.Empty + money, new Color(1f, 0f, 0f, 0.5f));
		}
		if(garageGuiCtrl){
			garageGuiCtrl.ShowMoney(preface + string.Empty + money, new Color(1f, 0f, 0f, 0.5f));
		}
		if(withSound && sound){
			GetComponent<AudioSource>().Play();
		}
	}

	void SaveMoney(){
		PlayerPrefs.SetInt("money", money);
		PlayerPrefs.SetString(Utilities.moneyVerifyField, Utilities.Md5Sum(money + string.Empty));
	}
}
