/*
 * Runs a driving session: it activates the saved car and keeps time frozen until a control type is
 * chosen. It pays money each second based on speed, shows the distance travelled, and handles
 * pause, the game-over slow-down and scene changes. GUIController and PlayerMoney must sit on the
 * same object.
 */
using System.Collections;
using UnityEngine;
using UnitySampleAssets.Vehicles.Car;

public class GameController : MonoBehaviour {

	public int controlType;
	public int rewardMoney;

	public Transform startPoint;

	public GameObject[] cars;

	private GUIController guiCtrl;
	private bool isPause;
	private bool isGameOver;
	
	private PlayerMoney money;

	private CarController carController;
	private CarUserControl carUserControl;
	private float distance;
	private float initDistance;

	private GameObject playerCar;
	private Transform playerCarT;

	private string loadingScene = "loading";
	private string menuScene = "menu";

	private float rate = 2f;

	void Awake () {
		money = GetComponent<PlayerMoney>();
		guiCtrl = GetComponent<GUIController>();
		LoadCar();
		// Passing -1 opens the selector and does not unpause, so the Pause call below leaves the
		// game frozen until a layout is chosen.
		SetControlType(-1);
		Pause();
	}
	
	void Start(){
		playerCarT = playerCar.transform;
		initDistance= playerCar.transform.position.z;
		InvokeRepeating("EarnMoney", 1f, 1f);
	}

	void LoadCar(){
		int playerCarIndex = 0;
		if(PlayerPrefs.HasKey("SelectedCarIndex")){
			playerCarIndex = PlayerPrefs.GetInt("SelectedCarIndex");
		}
		foreach(GameObject go in cars){
			go.SetActive(false);
		}
		playerCar = cars[playerCarIndex];
		playerCar.SetActive(true);
		playerCar.transform.position = startPoint.position;
		playerCar.transform.rotation = startPoint.rotation;
		carUserControl = playerCar.GetComponent<CarUserControl>();
		carController = playerCar.GetComponent<CarController>();
	}

	public void SetControlType(int _controlType){
		controlType = _controlType;
		carUserControl.controlType = controlType;
		guiCtrl.SetControlType (controlType);
		if(controlType > -1)
			Unpause();
	}

	void EarnMoney(){
		// Pay scales with speed and with a rate that rises by 0.1 per call. For example,
		// rewardMoney 10, rate 2 and speed 50 give 10*0.01*2*50 = 10.
		float money_ = rewardMoney * 0.01f * rate * carController.CurrentSpeed;
		rate += 0.1f;
		guiCtrl.ShowFloatingMessage ("+" + money_.ToString("0."));
		money.AddMoney (Mathf.FloorToInt(money_), false);
	}

	void Update () {
		if(isGameOver){
			// After losing, time slows by deltaTime each frame until it drops to about 0.5, and
			// Escape is ignored.
			if(Time.timeScale > 0.5f)
				Time.timeScale -= Time.deltaTime;
		}
		else if (Input.GetKeyDown(KeyCode.Escape)){
			SetPause();
		}
		// Units are treated as metres, so 1500 units along z shows "1.500 km".
		distance = Mathf.Abs(playerCarT.position.z - initDistance) * 0.001f;
		guiCtrl.ShowDistance("distance: "+ distance.ToString("0.000") +" km");
	}

	public void PlayerLose(){
		StartCoroutine("Stop");
		isGameOver = true;
	}

	IEnumerator Stop(){
		// This wait runs in scaled time, so the slow-down stretches it before time is frozen
		// completely.
		yield return new WaitForSeconds (1);
		Pause();
		AudioListener.pause = true;
		guiCtrl.PlayerLose();
	}

	public void OnBtnRestart(){
		// Time.timeScale carries across scene loads, so it is reset before leaving.
		Unpause();
		AudioListener.pause = false;
		PlayerPrefs.SetString("playerLevel", Application.loadedLevelName);
		Application.LoadLevel(loadingScene);
	}
	
	public void OnBtnMenu(){
		Unpause();
		AudioListener.pause = false;
		Application.LoadLevel(menuScene);
	}

	public void SetPause(){
		isPause = !isPause;
		AudioListener.pause = isPause; 
		guiCtrl.Pause(isPause);
		if(isPause)
			Pause();
		else if(controlType > -1)
			Unpause();
	}

	void Pause(){
		Time.timeScale = 0f;
	}

	void Unpause(){
		Time.timeScale = 1f;
	}
}
