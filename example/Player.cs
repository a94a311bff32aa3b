// The start: a console player in the engine's place. It builds each level's objects as its scene
// would, runs the frames and turns typed lines into a player's clicks, keys and tilts.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnitySampleAssets.Vehicles.Car;

/// <summary>
/// Runs the game from the console: Main opens "splash", then reads lines until input ends or quit
/// is set, handing each line to Run. Open clears keep on every object already in the scene, resets
/// time scale and tilt, and installs Build as Application.levels before loading. Build creates each
/// level's objects and components by hand, with the New, Ui, Box, With, Cars and Traffic helpers.
/// Run turns a line into a message broadcast, a key press, a tilt, a wait of some frames, or a
/// printout of the active objects. The shared quit flag is set by the "quit" command or by the
/// "exit" level, and it ends the read loop.
/// </summary>
public static class Player {

	public static bool quit;

	public static void Main(){
		Open("splash");
		string line;
		// Reading also stops at end of input, when ReadLine returns null.
		while(!quit && (line = Console.ReadLine()) != null){
			Run(line);
		}
	}

	//Starts afresh at a level
	public static void Open(string level){
		foreach(GameObject go in GameObject.scene){ go.keep = false; }
		Time.timeScale = 1f;
		// Without this reset, a tilt from an earlier "tilt" command would carry over into the new
		// level.
		Input.acceleration = Vector3.zero;
		Application.levels = Build;
		Application.Load(level);
	}

	public static void Run(string line){
		// The first word is the command and the rest are its arguments. A command not listed below
		// does nothing.
		string[] word = line.Split(' ');
		switch(word[0]){
		case "call":
			// ToList takes a snapshot first, so handlers that create, remove or deactivate objects
			// do not disturb the loop. For example, "call Restart" sends Restart with a null
			// argument to each active object.
			foreach(GameObject go in GameObject.scene.Where(g => g.activeInHierarchy).ToList()){
				go.SendMessage(word[1], word.Length > 2 ? word[2] : null);
			}
			Application.Frame();
			break;
		case "key":
			// Enum.Parse matches the KeyCode member name exactly and is case-sensitive.
			Input.key = Enum.Parse<KeyCode>(word[1]);
			Application.Frame();
			break;
		case "tilt":
			// Only x changes, and no frame runs here. The new value is read at the next frame run
			// by call, key or wait.
			Input.acceleration.x = float.Parse(word[1]);
			break;
		case "wait":
			// Seconds become frames at 50 per second, truncated: "wait 1.5" runs 75 frames, and
			// "wait 0.01" runs none.
			for(int i = (int)(float.Parse(word[1]) * 50); i > 0; i--){ Application.Frame(); }
			break;
		case "show":
			Console.WriteLine("level " + Application.loadedLevelName);
			foreach(GameObject go in GameObject.scene.Where(g => g.activeInHierarchy)){
				Text text = go.GetComponent<Text>();
				// Objects without a Text component print only their name and position.
				Console.WriteLine("  " + go.name + " " + go.transform.position + (text ? " " + text.text : ""));
			}
			break;
		case "quit":
			quit = true;
			break;
		}
	}

	//The table of levels
	static void Build(string level){
		// A level name not listed here creates nothing.
		switch(level){
		case "splash":
		case "loading":
			LevelLoader loader = New("LevelLoader").AddComponent<LevelLoader>();
			loader.levelName = "menu";
			// Both levels lead to "menu", but only "loading" reads the level from prefs.
			loader.readLevelFromPrefs = level == "loading";
			break;
		case "menu":
			MainMenuController menu = New("MainMenu").AddComponent<MainMenuController>();
			menu.playLevel = "race";
			menu.freeRideLevel = "freeride";
			menu.garageLevel = "garage";
			menu.exitLevel = "exit";
			menu.bundleIdentifier = "com.example.trafficracer";
			// Checking Instance first keeps a return to the menu from adding a second AdsManager.
			if(!AdsManager.Instance) New("AdsManager").AddComponent<AdsManager>();
			break;
		case "garage":
			GameObject garage = New("Garage");
			garage.AddComponent<GarageController>().cars = Cars(false);
			GarageGUIController garageGui = garage.AddComponent<GarageGUIController>();
			garageGui.selectBtn = Ui("SelectButton");
			garageGui.selectLbl = Ui("SelectedLabel");
			garageGui.priceLbl = Ui("Price", "");
			garageGui.priceLbl.transform.SetParent(Ui("PricePanel").transform);
			garageGui.buyBtn = Ui("BuyButton");
			garageGui.lockIcon = Ui("LockIcon");
			garageGui.dialogBuying = Ui("DialogBuying", "Buy this car?", false);
			garageGui.dialogNoMoney = Ui("DialogNoMoney", "Not enough money", false);
			garageGui.dialogNoVideo = Ui("DialogNoVideo", "No video", false);
			garageGui.dialogFreeCoins = Ui("DialogFreeCoins", "Watch a video for free coins?", false);
			garageGui.moneyTxt = Ui("Money", "").GetComponent<Text>();
			garage.AddComponent<PlayerMoney>().preface = "money: ";
			break;
		case "race":
		case "freeride":
			GameObject main = New("Main");
			// CarUserControl.Awake finds GUIController through this tag.
			main.tag = "MAIN";
			GameController game = main.AddComponent<GameController>();
			game.rewardMoney = 10;
			game.startPoint = New("StartPoint", 1.5f).transform;
			game.cars = Cars(true);
			GUIController gui = main.AddComponent<GUIController>();
			gui.restartBtn = Ui("RestartButton");
			gui.controlType1 = Ui("ControlType1");
			gui.controlType2 = Ui("ControlType2");
			gui.steeringWheel = With<SteeringWheel>(Ui("SteeringWheel"));
			gui.steeringButtons = With<SteeringButtons>(Ui("SteeringButtons"));
			gui.selectControls = Ui("SelectControls", "Select controls");
			gui.money = Ui("Money", "");
			gui.distance = Ui("Distance", "");
			gui.canvas = Ui("Canvas");
			gui.gameOver = Ui("GameOver", "Game over", false);
			gui.pauseGUI = Ui("Pause", "Pause", false);
			gui.floatingMessages = Ui("Reward", "");
			// Removing the object from the scene keeps it as a template instead of a live object.
			GameObject.scene.Remove(gui.floatingMessages);//a prefab
			if(level == "race") gui.floatingMessages.AddComponent<FloatingMessages>();
			else gui.floatingMessages.AddComponent<ExpandingMessages>().color = new Color(1f, 1f, 0f, 1f);
			main.AddComponent<PlayerMoney>().preface = "money: ";
			ToggleControls toggles = main.AddComponent<ToggleControls>();
			toggles.toggleGSensor = With<Toggle>(Ui("ToggleGSensor"));
			toggles.toggleArrows = With<Toggle>(Ui("ToggleArrows"));
			toggles.toggleWheel = With<Toggle>(Ui("ToggleWheel"));
			TrafficSpawner spawner = New("TrafficSpawner").AddComponent<TrafficSpawner>();
			// There are two traffic templates, with speeds 60 and 40.
			spawner.trafficPrefab = new[]{ Traffic("Sedan", 60f), Traffic("Truck", 40f) };
			spawner.pointSpawn = new Transform[4];
			for(int i = 0; i < 4; i++){
				// The spawn points sit at x = 3i - 4.5, that is -4.5, -1.5, 1.5 and 4.5. Each is a
				// 2-wide trigger parented under the spawner.
				spawner.pointSpawn[i] = Box(With<PointSpawn>(New("PointSpawn" + i, 3f * i - 4.5f)), 2f, true).transform;
				spawner.pointSpawn[i].SetParent(spawner.transform);
			}
			// A 40-wide trigger at x 0, with a carBackwardDistance of -15.
			Box(New("TrafficDestroy"), 40f, true).AddComponent<TrafficDestroy>().carBackwardDistance = -15f;
			break;
		case "exit":
			quit = true;
			break;
		}
	}

	/// <summary>
	/// Car 0 is unlocked and free; cars 1 and 2 are locked at 5000 and 10000. Only race cars get
	/// the tag, physics, controls and crash sound.
	/// </summary>
	static GameObject[] Cars(bool race){
		GameObject[] cars = new GameObject[3];
		for(int i = 0; i < 3; i++){
			cars[i] = New("Car" + i);
			CarLocked locked = cars[i].AddComponent<CarLocked>();
			locked.carLocked = i > 0;
			locked.carPrice = 5000 * i;
			if(race){
				cars[i].tag = "Player";
				// The nested calls run from the inside out: Box first, then Rigidbody, PlayerCar
				// and CarUserControl, with CarController added last.
				With<CarController>(With<CarUserControl>(With<PlayerCar>(With<Rigidbody>(Box(cars[i], 2f, false)))));
				cars[i].AddComponent<AudioSource>().clip = Resources.Load("crash") as AudioClip;
			}
		}
		return cars;
	}

	/// <summary>
	/// Builds a tagged, solid, colour-changing traffic car with the given speed, then takes it out
	/// of the scene so it serves as a template.
	/// </summary>
	static GameObject Traffic(string name, float speed){
		GameObject car = Box(New(name), 2f, false);
		car.tag = "car";
		TrafficAuto auto = car.AddComponent<TrafficAuto>();
		auto.speed = speed;
		auto.changeColor = true;
		car.AddComponent<Renderer>();
		GameObject.scene.Remove(car);//a prefab
		return car;
	}

	static GameObject New(string name, float x = 0f){
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, 0f, 0f);
		return go;
	}

	/// <summary>
	/// An empty string still adds a Text component that can be filled in later; a null text adds
	/// none. Passing false creates the object inactive, as with the dialogs.
	/// </summary>
	static GameObject Ui(string name, string text = null, bool active = true){
		GameObject go = new GameObject(name, new RectTransform());
		if(text != null) go.AddComponent<Text>().text = text;
		go.SetActive(active);
		return go;
	}

	static GameObject Box(GameObject go, float width, bool trigger){
		Collider box = go.AddComponent<Collider>();
		// Every box is 1.5 high and 4 long, and only its width varies.
		box.size = new Vector3(width, 1.5f, 4f);
		box.isTrigger = trigger;
		return go;
	}

	/// <summary>
	/// Returns the same object so that calls can be nested.
	/// </summary>
	static GameObject With<T>(GameObject go) where T : Component, new(){
		go.AddComponent<T>();
		return go;
	}
}
