/*
 * Exercises the menu and race scripts through Program's commands and direct calls, then checks
 * which objects are active, the PlayerPrefs values, the sound and URL lines printed, and the
 * engine's scene, clock and object list. The constructor clears preferences, and each test then
 * starts a fresh menu through Begin. Helpers capture the console around each command, find objects
 * by name whether active or not, and run frames until enough opponent clones exist; race timings
 * rest on the engine's fixed 0.02 s step.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// xUnit builds a new instance per test, so every test starts with empty preferences; only
	/// memory is affected, as the tests never call PlayerPrefs.Load.
	/// </summary>
	public GameTests()
	{
		PlayerPrefs.DeleteAll();
	}

	static void Begin(string pref = null, int value = 0)
	{
		// The preference is stored before the menu's first frame, so its scripts start with it;
		// Begin("Sound", 1) opens the menu muted.
		if (pref != null)
			PlayerPrefs.SetInt(pref, value);
		Program.Begin();
	}

	/// <summary>Carries out a command and returns what the speaker said meanwhile.</summary>
	static string Do(string line)
	{
		// Program.Do returns the screen rather than printing it, so this writer catches only what
		// the command made scripts print, such as sound and URL lines.
		var said = new StringWriter();
		Console.SetOut(said);
		Assert.DoesNotContain("can't", Program.Do(line));
		return said.ToString();
	}

	/// <summary>
	/// Searches all objects, active or not; Single fails when the name is missing or repeated, and
	/// clones carry (Clone) so they do not match the original's name.
	/// </summary>
	static GameObject Obj(string name) => Engine.Objects.Single(o => o.name == name);

	static T Script<T>() => Engine.Objects.Select(o => o.GetComponent<T>()).First(s => s != null);

	/// <summary>
	/// Keeps the order of the names passed, not scene order, which fixes the order of the expected
	/// arrays.
	/// </summary>
	static string[] Active(params string[] names) => names.Where(n => Obj(n).activeSelf).ToArray();

	static string SoundIcon() => Obj("SoundButton").GetComponent<Image>().sprite.name;

	static readonly string[] HomePanels = { "Home", "Settings", "BikeSelection", "ModeSelection", "LevelSelection", "Loading" };
	static readonly string[] MenuPanels = { "menuPanel", "helpPanel", "LevelPanel", "SettingsPanel", "Modeselection", "envSelection" };
	static readonly string[] Bikes = Enumerable.Range(1, 10).Select(i => "bike" + i).ToArray();
	static readonly string[] Cards = Enumerable.Range(1, 10).Select(i => "card" + i).ToArray();

	[Fact]
	public void MainMenuOpensOnHomeWithTheSavedSound()
	{
		Begin();
		Assert.Equal(new[] { "Home" }, Active(HomePanels));
		Assert.False(AudioListener.pause);
		Assert.Equal("SoundOn", SoundIcon());

		Begin("Sound", 1);
		Assert.True(AudioListener.pause);
		Assert.Equal("SoundOff", SoundIcon());
	}

	[Fact]
	public void BackStepsTowardsHomeAndQuitsFromThere()
	{
		Begin();
		Do("click MainMenuManager Settings");
		Do("key Escape");
		Assert.Equal(new[] { "Home" }, Active(HomePanels));
		Do("click MainMenuManager LevelSelection");
		Do("click MainMenuManager Back");
		Assert.Equal(new[] { "ModeSelection" }, Active(HomePanels));
		// Called directly, without the frame Do would run; the test expects Back to leave the
		// Loading panel up.
		Script<MainMenuManager>().Play();
		Script<MainMenuManager>().Back();
		Assert.Equal(new[] { "Loading" }, Active(HomePanels));

		Begin();
		Assert.False(Engine.Quit);
		Do("key Escape");
		Assert.True(Engine.Quit);
	}

	[Fact]
	public void MainMenuPanelButtonsShowOnlyTheirPanel()
	{
		Begin();
		foreach (var panel in new[] { "Settings", "BikeSelection", "LevelSelection", "ModeSelection", "Home" }) {
			Do("click MainMenuManager " + panel);
			Assert.Equal(new[] { panel }, Active(HomePanels));
		}
	}

	[Fact]
	public void SoundsTogglesAndClicksOnlyWhenTurnedOn()
	{
		Begin();
		// Turning sound off prints nothing, since AudioSource stays silent while
		// AudioListener.pause is set; turning it back on prints the click.
		Assert.Equal("", Do("click MainMenuManager Sounds"));
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.True(AudioListener.pause);
		Assert.Equal("SoundOff", SoundIcon());

		Assert.Equal("sound: click\n", Do("click MainMenuManager Sounds"));
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.False(AudioListener.pause);
		Assert.Equal("SoundOn", SoundIcon());
	}

	[Fact]
	public void StoryChoosesALevelWhileEndlessAndPlayLoadTheRace()
	{
		Begin();
		Do("click MainMenuManager Story");
		Assert.Equal(0, PlayerPrefs.GetInt("EndlessMode"));
		Assert.Equal(new[] { "LevelSelection" }, Active(HomePanels));

		Script<MainMenuManager>().Endless();
		Assert.Equal(1, PlayerPrefs.GetInt("EndlessMode"));
		Assert.Equal(new[] { "Loading" }, Active(HomePanels));
		// Endless was called directly, so a scene load it requests only happens at the end of this
		// frame.
		Engine.Frame();
		Assert.Equal(1, Engine.Scene);

		Begin();
		Do("click MainMenuManager Play");
		Assert.Equal(1, Engine.Scene);
	}

	[Fact]
	public void ChangeTextureDressesBothMaterials()
	{
		Begin();
		Do("click MainMenuManager ChangeTexture 1");
		Assert.Equal("bike1", Script<MainMenuManager>().BikeMat.mainTexture.name);
		Assert.Equal("biker1", Script<MainMenuManager>().BikerMat.mainTexture.name);
	}

	[Fact]
	public void StoreButtonsOpenThisGamesPages()
	{
		Begin();
		Assert.Equal("open URL: market://details?id=" + Application.identifier + "\n", Do("click MainMenuManager RateUs"));
		Assert.Equal("open URL: market://search?q=pub:" + Application.companyName + "\n", Do("click MainMenuManager MoreGames"));
	}

	[Fact]
	public void AnInvalidLineIsRefusedAndTheGameGoesOn()
	{
		Begin();
		// Three kinds of refusal: index 2 past Program's two textures, an object not on screen,
		// and an unknown command; the menu must still respond afterwards.
		Assert.StartsWith("can't", Program.Do("click MainMenuManager ChangeTexture 2"));
		Assert.StartsWith("can't", Program.Do("hit Nobody"));
		Assert.StartsWith("can't", Program.Do("jump"));
		Do("click MainMenuManager Settings");
		Assert.Equal(new[] { "Settings" }, Active(HomePanels));
	}

	[Fact]
	public void MenuPreviewsOneBikeAndSwapsToTheNext()
	{
		Begin("Coins", 42);
		Assert.Equal(new[] { "menuPanel" }, Active(MenuPanels));
		Assert.Equal(new[] { "bike1" }, Active(Bikes));
		Assert.Equal(new[] { "card1" }, Active(Cards));
		Assert.Equal("42", Obj("Coins").GetComponent<Text>().text);

		// Ten clicks walk bikes 2 to 10 and then wrap to 1; Bike_selected is zero-based, so at n =
		// 11 it is expected to be 0.
		for (int n = 2; n <= 11; n++) {
			Do("click Menu swaping");
			int bike = n > 10 ? 1 : n;
			Assert.Equal(new[] { "bike" + bike }, Active(Bikes));
			Assert.Equal(new[] { "card" + bike }, Active(Cards));
			Assert.Equal(bike - 1, PlayerPrefs.GetInt("Bike_selected"));
		}

		Assert.True(Obj("Play").GetComponent<Button>().interactable);
		// Past the ten bikes; wait 0.02 runs exactly one frame, after which Play is expected to be
		// disabled.
		Script<Menu>().bike_no = 11;
		Do("wait 0.02");
		Assert.False(Obj("Play").GetComponent<Button>().interactable);
	}

	[Fact]
	public void MenuPanelButtonsClickAndShowTheirPanel()
	{
		Begin();
		foreach (var (button, panel) in new[] { ("HelpMe", "helpPanel"), ("MainMenu", "menuPanel"), ("back_btn", "envSelection"),
				("backToModeSel", "Modeselection"), ("levelSelection", "LevelPanel"), ("ModeChange", "Modeselection"), ("EnvSelection", "envSelection") }) {
			Assert.Equal("sound: click\n", Do("click Menu " + button));
			Assert.Equal(new[] { panel }, Active(MenuPanels));
		}
		Assert.Equal("sound: click\n", Do("click Menu Settings"));
		Assert.Equal(new[] { "SettingsPanel", "envSelection" }, Active(MenuPanels));
		Assert.Equal("sound: click\n", Do("click Menu backfromSettings"));
		Assert.Equal(new[] { "envSelection" }, Active(MenuPanels));
	}

	[Fact]
	public void EnvironmentsSaveTheGameModeAndMoveOnToModeSelection()
	{
		Begin();
		foreach (var (button, mode) in new[] { ("GrassEnv", 1), ("DesertEnv", 2), ("CityEnv", 3) }) {
			Do("click Menu " + button);
			Assert.Equal(mode, PlayerPrefs.GetInt("GameMode"));
			Assert.Equal(new[] { "Modeselection" }, Active(MenuPanels));
		}
	}

	[Fact]
	public void RaceModesSaveEndlessModeAndStoryChoosesALevel()
	{
		foreach (var (button, mode) in new[] { ("EndlessStart", 1), ("Knockout", 2), ("trafficRace", 3) }) {
			Begin();
			Assert.Equal("sound: click\n", Do("click Menu " + button));
			Assert.Equal(mode, PlayerPrefs.GetInt("EndlessMode"));
			Assert.Equal(1, Engine.Scene);
		}
		Begin("EndlessMode", 1);
		Do("click Menu StoryMode");
		Assert.Equal(0, PlayerPrefs.GetInt("EndlessMode"));
		Assert.Equal(new[] { "LevelPanel" }, Active(MenuPanels));
	}

	/// <summary>
	/// Prefix and suffix together match clones only: Car catches copies of any of Car1 to Car5,
	/// never the prefabs, which are outside the scene.
	/// </summary>
	static GameObject[] Clones(string name) => Engine.Objects.Where(o => o.name.StartsWith(name) && o.name.EndsWith("(Clone)")).ToArray();

	static float FrameUntilOpponents(int count)
	{
		// No frame limit: this returns only once count opponent clones exist, and the time it
		// returns is when that happened.
		while (Clones("Opponent").Length < count)
			Engine.Frame();
		return Time.time;
	}

	[Fact]
	public void TrafficGeneratorSendsOpponentsAndEverySecondOneATrafficCar()
	{
		Begin();
		Do("click Menu Knockout");
		float start = Time.time, first = FrameUntilOpponents(1), second = FrameUntilOpponents(2);
		Assert.InRange(first - start, 10, 24 + 3 * Engine.Step);
		Assert.InRange(second - first, 3 - Engine.Step, 5 + Engine.Step);

		var player = Obj("Player").transform.position;
		foreach (var opponent in Clones("Opponent")) {
			Assert.InRange(opponent.transform.position.x, -78f, -37.9f);
			Assert.InRange(opponent.transform.position.z - player.z, 30, 69);
		}
		var car = Assert.Single(Clones("Car"));
		Assert.InRange(car.transform.position.z - Clones("Opponent")[1].transform.position.z, 100, 149);

		FrameUntilOpponents(3);
		Assert.Single(Clones("Car"));
		Do("wait 20");
		Assert.DoesNotContain(car, Engine.Objects);
	}

	static GameObject Car()
	{
		Begin();
		Do("click Menu Knockout");
		// The prefab is instantiated directly, so its clone is Car1(Clone), and the frame after
		// runs its Start.
		var car = UnityEngine.Object.Instantiate(Script<TrafficGenerator>().trafficCars[0]);
		Engine.Frame();
		return car;
	}

	[Fact]
	public void TrafficCarDrivesUntilStopped()
	{
		var car = Car();
		float z = car.transform.position.z;
		Do("wait 1");
		// wait 1 runs 50 frames of 0.02 s, so z should grow by speed, 11 for Car1, to two
		// decimals.
		Assert.Equal(z + car.GetComponent<trafficCar>().speed, car.transform.position.z, 2);

		car.GetComponent<trafficCar>().StopCar();
		z = car.transform.position.z;
		Do("wait 1");
		Assert.Equal(z, car.transform.position.z);
	}

	[Fact]
	public void FiveBulletHitsWreckATrafficCarOnce()
	{
		var car = Car();
		for (int hit = 1; hit <= 4; hit++) {
			Do("hit Car1(Clone)");
			Assert.DoesNotContain(Engine.Objects, o => o.name == "Bullet");
			// Each hit takes 20 from a starting 100: 80, 60, 40, 20; the fifth must wreck the car
			// once and count one kill.
			Assert.Equal(100 - 20 * hit, car.GetComponent<trafficCar>().Health);
		}
		Assert.Empty(Clones("Crash"));
		Do("hit Car1(Clone)");
		Assert.Single(Clones("Crash"));
		Assert.DoesNotContain(car, Engine.Objects);
		Assert.Equal(1, GameManager.Instance.VehiclesKilled);
	}

	[Fact]
	public void TrafficCarOffScreenGoesAfterASecond()
	{
		var car = Car();
		Do("offscreen Car1(Clone)");
		// At 0.9 s the car is still present; after 0.2 more, 1.1 s in all, it must be gone, so
		// removal comes at about one second.
		Do("wait 0.9");
		Assert.Contains(car, Engine.Objects);
		Do("wait 0.2");
		Assert.DoesNotContain(car, Engine.Objects);
	}
}
