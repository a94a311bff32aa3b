/*
 * Runs the game's levels end to end through the console player and checks their visible results.
 * Each test opens a level with Player.Open, then feeds command lines such as call, wait, key and
 * tilt through Player.Run. Helpers read the shared GameObject.scene list to find objects by name,
 * to check whether they are active in the hierarchy and to read their Text. Printed lines, such as
 * played sounds, opened URLs and ad requests, are checked in the captured console output.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

//Drives the levels of the console player through its own command handler
public class GameTests {

	/// <summary>
	/// Collects everything written to the console, so tests can look for lines such as a played
	/// sound or an opened URL.
	/// </summary>
	StringWriter output = new StringWriter();

	/// <summary>
	/// xUnit builds a new instance per test, so each test starts with empty prefs and its own
	/// output buffer.
	/// </summary>
	public GameTests(){
		PlayerPrefs.DeleteAll();
		Console.SetOut(output);
	}

	static void Run(params string[] lines){
		foreach(string line in lines) Player.Run(line);
	}

	static GameObject Find(string name){ return GameObject.scene.First(go => go.name == name); }
	/// <summary>
	/// True only if some object of this name is active through its whole parent chain, so a hidden
	/// parent hides its children too.
	/// </summary>
	static bool Active(string name){ return GameObject.scene.Any(go => go.name == name && go.activeInHierarchy); }
	static string Text(string name){ return Find(name).GetComponent<Text>().text; }
	static string Level(){ return Application.loadedLevelName; }
	/// <summary>
	/// Counts only objects tagged car whose own active flag is set, so switched-off cars drop out
	/// of the count.
	/// </summary>
	static GameObject[] Traffic(){ return GameObject.scene.Where(go => go.tag == "car" && go.activeSelf).ToArray(); }

	/// <summary>
	/// Writes money the way the game checks it: the amount, plus the MD5 hex of its decimal text
	/// under the check key.
	/// </summary>
	static void SaveMoney(int money){
		PlayerPrefs.SetInt("money", money);
		PlayerPrefs.SetString(Utilities.moneyVerifyField, Utilities.Md5Sum(money + ""));
	}

	static int LoadMoney(){
		// A GameObject built here is never woken by a frame, so Start is sent by hand before the
		// amount is read.
		PlayerMoney money = new GameObject("money").AddComponent<PlayerMoney>();
		money.gameObject.SendMessage("Start");
		return money.GetMoney();
	}

	[Fact]
	public void MoneyLoadsOnlyWithAMatchingCheck(){
		SaveMoney(700);
		Assert.Equal(700, LoadMoney());
		// Changing the amount without its check makes the load give 0, and the stored amount is
		// reset to 0 as well.
		PlayerPrefs.SetInt("money", 900);
		Assert.Equal(0, LoadMoney());
		Assert.Equal(0, PlayerPrefs.GetInt("money"));
		Assert.Equal(0, LoadMoney());
	}

	[Fact]
	public void SteeringButtonsGrowWhileHeldWithinOneAndReturnToCentre(){
		GameObject go = new GameObject("buttons");
		SteeringButtons buttons = go.AddComponent<SteeringButtons>();
		buttons.SetLeftSteer(true);
		go.SendMessage("Update");
		Assert.Equal(-0.05f, buttons.GetInput());
		// One held Update moves the value by 0.05. After 31 in all it stops at -1, since 20 steps
		// already reach it.
		for(int i = 0; i < 30; i++) go.SendMessage("Update");
		Assert.Equal(-1f, buttons.GetInput());
		// On release the value returns to the centre by 0.5 per Update: -1, then -0.5, then 0.
		buttons.SetLeftSteer(false);
		go.SendMessage("Update");
		Assert.Equal(-0.5f, buttons.GetInput());
		go.SendMessage("Update");
		Assert.Equal(0f, buttons.GetInput());
	}

	[Fact]
	public void SplashLoadsTheMenuAfterFiveSecondsUnlessAnAdHoldsIt(){
		Player.Open("splash");
		// The menu is loaded at the 5 s mark: after 4.9 s the level is still splash, and 0.1 s
		// more switches it.
		Run("wait 4.9");
		Assert.Equal("splash", Level());
		Run("wait 0.1");
		Assert.Equal("menu", Level());
		Player.Open("splash");
		// While WaitAds is true the splash stays past its 5 s; clearing it loads the menu at once.
		Run("call WaitAds true", "wait 6");
		Assert.Equal("splash", Level());
		Run("call WaitAds false");
		Assert.Equal("menu", Level());
	}

	[Fact]
	public void LoadingFallsBackToTheMenu(){
		Player.Open("loading");
		Run("wait 5");
		Assert.Equal("menu", Level());
	}

	[Fact]
	public void MenuButtonsOpenTheirLevels(){
		foreach(string button in new[]{ "OnBtnPlay race", "OnBtnFreeRide freeride", "OnBtnGarage garage", "OnBtnExit exit" }){
			Player.Open("menu");
			Run("call " + button.Split(' ')[0]);
			Assert.Equal(button.Split(' ')[1], Level());
		}
		// OnBtnExit both loads the exit level and sets the player's quit flag.
		Assert.True(Player.quit);
	}

	[Fact]
	public void RateOpensTheStorePageOrOnlyLogs(){
		Player.Open("menu");
		Run("call OnBtnRate");
		Assert.Contains("open URL https://play.google.com/store/apps/details?id=com.example.trafficracer", output.ToString());
		output.GetStringBuilder().Clear();
		// With an empty bundle identifier no URL opens and only a message is printed.
		Find("MainMenu").GetComponent<MainMenuController>().bundleIdentifier = "";
		Run("call OnBtnRate");
		Assert.DoesNotContain("open URL", output.ToString());
		Assert.Contains("Google Play Game Link not defined", output.ToString());
	}

	[Fact]
	public void MoreGamesAsksTheAdService(){
		Player.Open("menu");
		Run("call OnBtnMore");
		Assert.Contains("ads: MoreGames", output.ToString());
	}

	[Fact]
	public void GarageWrapsAroundAndShowsLockPriceAndBuy(){
		Player.Open("garage");
		Assert.True(Active("SelectedLabel"));
		Assert.False(Active("LockIcon"));
		// Going back from the first car wraps to Car2, which is locked and priced at 10000.
		Run("call OnBtnPrev");
		Assert.True(Active("Car2"));
		Assert.False(Active("Car0"));
		Assert.True(Active("LockIcon") && Active("BuyButton") && Active("Price"));
		Assert.Equal("price : 10000", Text("Price"));
		Run("call OnBtnNext");
		Assert.True(Active("Car0"));
	}

	[Fact]
	public void BuyingPaysOpensAndSavesTheCarElseSaysNoMoney(){
		SaveMoney(6000);
		Player.Open("garage");
		// Car1 costs 5000 here: 6000 minus its price leaves the 1000 shown after PlayerBuyCar.
		Run("call OnBtnNext", "call OnBtnBuy");
		Assert.True(Active("DialogBuying"));
		Run("call PlayerBuyCar");
		Assert.Equal("money: 1000", Text("Money"));
		Assert.True(Active("SelectButton"));
		Assert.False(Active("LockIcon"));
		// Car2 at 10000 costs more than the 1000 left, so the no-money dialog opens.
		Run("call OnBtnNext", "call OnBtnBuy");
		Assert.True(Active("DialogNoMoney"));
		// Reopening the garage shows Car1 still bought and the money still at 1000, so both were
		// saved.
		Player.Open("garage");
		Run("call OnBtnNext");
		Assert.True(Active("SelectButton"));
		Assert.Equal("money: 1000", Text("Money"));
	}

	[Fact]
	public void SelectedCarIsSavedAndDrivenInTheRace(){
		// Marks Car2 as bought through its prefs key, so it can be selected without paying.
		PlayerPrefs.SetInt("Car2Open", 1);
		Player.Open("garage");
		Run("call OnBtnPrev");
		Assert.True(Active("SelectButton"));
		Run("call OnBtnSelect");
		Assert.True(Active("SelectedLabel"));
		Player.Open("race");
		Assert.True(Active("Car2"));
		Assert.False(Active("Car0"));
	}

	[Fact]
	public void FreeCoinsVideoPaysTheRewardElseShowsNoVideo(){
		Player.Open("menu");
		Run("call OnBtnGarage", "call OnBtnFreeCoins");
		Assert.True(Active("DialogFreeCoins"));
		// Each rewarded video pays 1000, so two give 2000. The money text's red channel is 1 at
		// first and drops to 0 within a second.
		Run("call OnBtnShowRewardedVideo", "call OnBtnShowRewardedVideo");
		Assert.Equal("money: 2000", Text("Money"));
		Assert.Equal(1f, Find("Money").GetComponent<Text>().color.r);
		Run("wait 1");
		Assert.Equal(0f, Find("Money").GetComponent<Text>().color.r);
		// When the garage is opened straight away, the video shows the no-video dialog and pays
		// nothing.
		Player.Open("garage");
		Run("call OnBtnShowRewardedVideo");
		Assert.True(Active("DialogNoVideo"));
		Assert.Equal("money: 2000", Text("Money"));
	}

	[Fact]
	public void GarageExitOrEscapeGoesBackToTheMenu(){
		Player.Open("garage");
		Run("call OnBtnExit");
		Assert.Equal("menu", Level());
		Player.Open("garage");
		Run("key Escape");
		Assert.Equal("menu", Level());
	}

	[Fact]
	public void RaceWaitsForTheControlChoiceWhichIsSavedAndRestored(){
		Player.Open("race");
		// The race starts paused at timeScale 0, with the control choice shown.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Active("SelectControls"));
		// Choice 2 is the wheel; it is stored and ticks ToggleWheel when the race opens again.
		Run("call OnSelectControls 2");
		Player.Open("race");
		Assert.True(Find("ToggleWheel").GetComponent<Toggle>().isOn);
		Run("call OnBtnOkSelectedControls");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Active("SteeringWheel"));
		Assert.False(Active("SelectControls"));
		// A choice out of range, such as 7, is stored as 0.
		Run("call OnSelectControls 7");
		Assert.Equal(0, PlayerPrefs.GetInt("ControlType"));
	}

	[Fact]
	public void CarDrivesAndSteersByTheChosenControl(){
		// Controls 0, 1 and 2 are steered by tilt, the right button and the wheel drag, in that
		// order.
		string[] steer = { "tilt 1", "call SetRightSteer true", "call OnDrag 1" };
		for(int i = 0; i < 3; i++){
			Player.Open("race");
			Run("call OnSelectControls " + i, "call OnBtnOkSelectedControls", steer[i], "wait 1");
			Vector3 car = Find("Car0").transform.position;
			Assert.True(car.x > 4f && car.z > 4f);
			// The distance shows z as kilometres with three decimals; for example, z 20 gives
			// distance: 0.020 km.
			Assert.Equal("distance: " + (car.z * 0.001f).ToString("0.000") + " km", Text("Distance"));
		}
	}

	[Fact]
	public void DrivingEarnsMoneyShownAsPlusN(){
		Player.Open("race");
		Run("call OnBtnOkSelectedControls", "wait 1.5");
		Assert.True(PlayerPrefs.GetInt("money") > 0);
		Assert.Equal("money: " + PlayerPrefs.GetInt("money"), Text("Money"));
		// An earning also spawns a Reward copy whose text starts with +.
		Assert.StartsWith("+", Text("Reward(Clone)"));
		Run("wait 1");
		Assert.Equal(1f, Find("Money").GetComponent<Text>().color.r);
	}

	[Fact]
	public void EscapePausesAndResumesTheRace(){
		Player.Open("race");
		// Escape while the control choice is open neither pauses nor starts the race.
		Run("key Escape", "key Escape");
		Assert.True(Active("SelectControls"));
		Assert.Equal(0f, Time.timeScale);
		Run("call OnBtnOkSelectedControls", "key Escape");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Active("Pause"));
		Run("key Escape");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Active("Pause"));
	}

	[Fact]
	public void TrafficSpawnsAheadInColoursDrivesBrakesAndIsTakenAwayBehind(){
		Player.Open("race");
		Run("tilt 1", "call OnBtnOkSelectedControls", "wait 1");
		// Two cars are out after 1 s. By 1.5 s at least three are, since three are used below.
		Assert.Equal(2, Traffic().Length);
		Run("wait 0.5");
		GameObject[] traffic = Traffic();
		Assert.All(traffic, car => Assert.True(car.transform.position.z > 50f));
		// No two cars share a lane within 3.5 units of each other along z.
		Assert.All(traffic, car => Assert.DoesNotContain(traffic, other => other != car && other.transform.position.x == car.transform.position.x && Math.Abs(other.transform.position.z - car.transform.position.z) < 3.5f));
		Assert.True(traffic.Select(car => car.GetComponent<Renderer>().color).Distinct().Count() > 1);
		Transform first = traffic[0].transform, behind = traffic[1].transform, alone = traffic[2].transform;
		// Traffic moves toward lower z, so a car placed 3 units further along z is following the
		// first and must stop. One placed 30 units back has room and keeps moving.
		behind.position = first.position + new Vector3(0f, 0f, 3f);
		alone.position = first.position - new Vector3(0f, 0f, 30f);
		float z = behind.position.z, aloneZ = alone.position.z;
		Run("wait 1");
		Assert.Equal(z, behind.position.z);
		Assert.True(alone.position.z < aloneZ - 3f);
		// After 6 s more, no car is left more than 20 units behind the player.
		Run("wait 6");
		float player = Find("Car0").transform.position.z;
		Assert.All(Traffic(), car => Assert.True(car.transform.position.z > player - 20f));
	}

	[Fact]
	public void HittingACarStopsItPlaysTheCrashSlowsTimeAndEndsTheGame(){
		Player.Open("race");
		Run("call OnBtnOkSelectedControls", "wait 0.1");
		Transform hit = Traffic()[0].transform;
		// Puts a car 10 units ahead on the player's path, so the player runs into it.
		hit.position = new Vector3(1.5f, 0.24f, 10f);
		Run("wait 1");
		Assert.Contains("sound crash", output.ToString());
		Assert.True(Time.timeScale < 1f);
		float z = hit.position.z;
		Run("wait 3");
		// The hit car no longer moves, and by now the game-over panel shows with time stopped.
		Assert.Equal(z, hit.position.z);
		Assert.True(Active("GameOver"));
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void RestartGoesThroughLoadingToTheSameLevelAndMenuToTheMenu(){
		Player.Open("freeride");
		// Restart goes through the loading level, which opens freeride after 5 s.
		Run("call OnBtnRestart");
		Assert.Equal("loading", Level());
		Run("wait 5");
		Assert.Equal("freeride", Level());
		Run("call OnBtnMenu");
		Assert.Equal("menu", Level());
	}
}
