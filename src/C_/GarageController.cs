/*
 * Runs the garage screen, where the player cycles through the cars array, buys locked cars with
 * saved money and picks the one to drive. Only the car at curCarIndex is active, and each ShowCar
 * call refreshes the lock, price and selected state in GarageGUIController. The chosen index and
 * each car's unlock flag are kept in PlayerPrefs, and money goes through PlayerMoney on the same
 * GameObject.
 */
using UnityEngine;

public class GarageController : MonoBehaviour {

	public GameObject[] cars;

	private int curCarIndex;
	private int selCarIndex;

	private GarageGUIController guiController;
	private PlayerMoney money;

	//Free Coins Video
	public int freeCoinsReward = 1000;

	private string menuSceneName = "menu";

	void Start () {
		guiController = GetComponent<GarageGUIController>();
		money = GetComponent<PlayerMoney>();

		// With no saved choice, selCarIndex stays 0, so the first car is shown and counted as
		// selected.
		if(PlayerPrefs.HasKey("SelectedCarIndex")){
			selCarIndex = PlayerPrefs.GetInt("SelectedCarIndex");
		}
		curCarIndex = selCarIndex;
		ShowCar(curCarIndex);
	}
	
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape)){
			Application.LoadLevel(menuSceneName);
		}
	}

	public void OnBtnExit(){
		Application.LoadLevel(menuSceneName);
	}

	public void OnBtnNext(){
		curCarIndex ++;
		// Wraps past the end: with 3 cars, index 2 plus one becomes 0.
		if(curCarIndex == cars.Length){
			curCarIndex = 0;
		}
		ShowCar(curCarIndex);
	}

	public void OnBtnPrev(){
		curCarIndex --;
		if(curCarIndex == -1){
			curCarIndex = cars.Length - 1;
		}
		ShowCar(curCarIndex);
	}

	/// <summary>
	/// Only opens a dialog; the money is taken later, in PlayerBuyCar.
	/// </summary>
	public void OnBtnBuy(){
		int curMoney = money.GetMoney();
		int carPrice = cars[curCarIndex].GetComponent<CarLocked>().carPrice;
		if(curMoney >= carPrice){
			guiController.ShowDialogBuying();
		}
		else{
			guiController.ShowDialogNoMoney();
		}
	}

	public void FreeCoinsReward() {
		money.AddMoney(freeCoinsReward, false);
	}

	public void OnBtnFreeCoins(){
		guiController.ShowDialogFreeCoins();
	}

	public void OnBtnShowRewardedVideo(){
		// The reward is granted only when ShowRewardedVideo returns true; a missing AdsManager or
		// a false result shows the no-video dialog.
		if(AdsManager.Instance && AdsManager.Instance.ShowRewardedVideo()){
			FreeCoinsReward();
		}
		else{
			guiController.ShowDialogNoVideo();
		}
	}

	public void OnBtnSelect(){
		selCarIndex = curCarIndex;
		PlayerPrefs.SetInt("SelectedCarIndex", selCarIndex);
		ShowCar(curCarIndex);
	}

	void ShowCar(int index){
		foreach(GameObject go in cars){
			go.SetActive(false);
		}
		cars[index].SetActive(true);
		CheckCarLock();
	}

	/// <summary>
	/// The saved "Car{index}Open" flag is read only for cars marked locked. A value of 1 unlocks
	/// the car, and no key counts as 0, so the car stays locked. A locked car shows its price,
	/// while an unlocked one shows whether it is selected.
	/// </summary>
	void CheckCarLock(){
		CarLocked cl = cars[curCarIndex].GetComponent<CarLocked>();
		if(cl.carLocked){
			int carState = 0;
			if(PlayerPrefs.HasKey("Car" + curCarIndex + "Open")){
				carState = PlayerPrefs.GetInt("Car" + curCarIndex + "Open");
			}
			if(carState == 0){
				cl.carLocked = true;
			}
			else if(carState == 1){
				cl.carLocked = false;
			}
		}
		if(cl.carLocked){
			guiController.CarLocked(true);
			guiController.SetPrice(cl.carPrice);
		}
		else{
			guiController.CarLocked(false);
			CheckCarSelect();
		}
	}

	void CheckCarSelect(){
		if(curCarIndex == selCarIndex){
			guiController.CarSelected(true);
		}
		else{
			guiController.CarSelected(false);
		}
	}

	/// <summary>
	/// Subtracts the price by adding its negative, saves the unlock flag, then redraws so the price
	/// gives way to the select state.
	/// </summary>
	public void PlayerBuyCar(){
		int price = cars[curCarIndex].GetComponent<CarLocked>().carPrice;
		money.AddMoney(-price, false);
		PlayerPrefs.SetInt("Car" + curCarIndex + "Open", 1);
		cars[curCarIndex].GetComponent<CarLocked>().carLocked = false;
		ShowCar(curCarIndex);
	}
}
