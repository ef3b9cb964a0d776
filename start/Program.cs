// The start program: it does the Unity engine's part for the scripts in src/. It creates what the
// menu scene (0) and the race scene (1) hold, runs frames and carries out typed commands (README.md).
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Set by the menu and race setups respectively; Show reads each only in its own scene.
	/// </summary>
	static Material bikeMat, bikerMat;
	static GameManager gameManager;

	public static void Main(string[] args)
	{
		// The first argument names the preferences file, defaulting to playerprefs.txt; it is
		// loaded before Begin so the menu's first frame reads saved values.
		PlayerPrefs.Load(args.Length > 0 ? args[0] : "playerprefs.txt");
		Begin();
		Console.WriteLine(Show());
		string line;
		// Stops at end of input or once Application.Quit has set Engine.Quit during a command.
		while (!Engine.Quit && (line = Console.ReadLine()) != null)
			Console.WriteLine(Do(line));
		if (Engine.Quit)
			Console.WriteLine("quit");
	}

	/// <summary>Opens the menu scene and runs its first frame.</summary>
	public static void Begin()
	{
		// Set before the first scene; the store-page tests build their expected text from these
		// fields.
		Application.identifier = "com.example.game";
		Application.companyName = "ExampleCompany";
		// Called on every scene load, including loads that scripts request; index 0 builds the
		// menu, any other index the race.
		Engine.Begin(scene => {
			if (scene == 0)
				Menu();
			else
				Race();
		});
		Engine.Frame();
	}

	/// <summary>Carries out one command and returns what the screen then shows.</summary>
	public static string Do(string line)
	{
		// An empty line yields no words, so words[0] throws and the catch below reports it like
		// any other refused command.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (words[0]) {
				case "click":
					// Searches every object, active or not, for the first behaviour whose class
					// name matches; click MainMenuManager ChangeTexture 1 calls its public
					// ChangeTexture with the int 1.
					var script = Engine.Objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).FirstOrDefault(b => b.GetType().Name == words[1])
						?? throw new Exception("no " + words[1] + " in this scene");
					var method = script.GetType().GetMethod(words[2]) ?? throw new Exception("no button " + words[2]);
					// Extra words must parse as ints; reflection wraps exceptions thrown inside
					// the method, which is why the catch unwraps InnerException.
					method.Invoke(script, words.Skip(3).Select(n => (object)int.Parse(n)).ToArray());
					break;
				case "key":
					Engine.Press(Enum.Parse<KeyCode>(words[1]));
					break;
				case "wait":
					// Together with the frame after the switch, this runs round(t / Step) frames:
					// wait 1 gives 50 frames of 0.02 s, and wait 0.02 runs just that one frame.
					for (int i = 1; i < Math.Round(float.Parse(words[1]) / Engine.Step); i++)
						Engine.Frame();
					break;
				case "hit":
					// The bullet is a scene object tagged Bullet, passed by its collider to every
					// behaviour of the named object.
					var bullet = new GameObject("Bullet") { tag = "Bullet" };
					Find(words[1]).SendMessage("OnCollisionEnter", new Collision { collider = bullet.AddComponent<Collider>() });
					break;
				case "offscreen":
					Find(words[1]).SendMessage("OnBecameInvisible");
					break;
				default:
					throw new Exception("unknown command");
			}
			// Each accepted command is followed by one frame, so Updates, due destroys and a
			// requested scene load take effect before the screen is shown.
			Engine.Frame();
		} catch (Exception e) {
			return "can't: " + line + " (" + (e.InnerException ?? e).Message + ")";
		}
		return Show();
	}

	/// <summary>
	/// GameObject.Find skips inactive objects, so a hidden or not yet instantiated object is
	/// reported as not on screen.
	/// </summary>
	static GameObject Find(string name) => GameObject.Find(name) ?? throw new Exception("no " + name + " on screen");

	/// <summary>What the screen would show: the active objects, texts, buttons and images.</summary>
	public static string Show()
	{
		var s = new StringBuilder(FormattableString.Invariant($"-- scene {Engine.Scene}, {Time.time:0.00} s\n"));
		foreach (var o in Engine.Objects.Where(o => o.activeSelf)) {
			s.Append("  " + o.name + (Engine.Scene == 1 ? " " + o.transform.position : ""));
			foreach (var c in o.GetComponents<Component>())
				s.Append(c switch {
					Text t => " \"" + t.text + "\"",
					Button b => b.interactable ? " enabled" : " disabled",
					Image i => " " + i.sprite?.name,
					_ => ""
				});
			s.AppendLine();
		}
		if (Engine.Scene == 0)
			s.AppendLine($"  BikeMat: {bikeMat.mainTexture.name}, BikerMat: {bikerMat.mainTexture.name}");
		else
			s.AppendLine("  VehiclesKilled: " + gameManager.VehiclesKilled);
		return s.Append("  PlayerPrefs:" + string.Concat(PlayerPrefs.All.Select(kv => $" {kv.Key}={kv.Value}"))).ToString();
	}

	static void Menu()
	{
		var click = new AudioClip { name = "click" };
		var audio = new GameObject("AudioController").AddComponent<AudioController>();
		audio.Source = audio.gameObject.AddComponent<AudioSource>();
		audio.ButtonClick = click;

		// Each panel and bike of Menu is an object named after its field.
		var menu = new GameObject("Menu").AddComponent<Menu>();
		// Only single GameObject fields get this; the specification array is filled with card
		// objects on the next line.
		foreach (var field in typeof(Menu).GetFields().Where(f => f.FieldType == typeof(GameObject)))
			field.SetValue(menu, new GameObject(field.Name));
		menu.specification = Enumerable.Range(1, 10).Select(i => new GameObject("card" + i)).ToArray();
		menu.Coins = new GameObject("Coins").AddComponent<Text>();
		menu.Play = new GameObject("Play").AddComponent<Button>();

		var m = new GameObject("MainMenuManager").AddComponent<MainMenuManager>();
		m.MenuPanels = new[] {
			m.HomePanel = new GameObject("Home"),
			m.SettingsPanel = new GameObject("Settings"),
			m.BikeSelPanel = new GameObject("BikeSelection"),
			m.ModeSelPanel = new GameObject("ModeSelection"),
			m.LevelSelPanel = new GameObject("LevelSelection"),
			m.LoadingPanel = new GameObject("Loading")
		};
		m.SoundsBtn = new GameObject("SoundButton").AddComponent<Button>();
		m.SoundsBtn.image = m.SoundsBtn.gameObject.AddComponent<Image>();
		m.SoundOn = new Sprite { name = "SoundOn" };
		m.SoundOff = new Sprite { name = "SoundOff" };
		// Two choices each, so only indices 0 and 1 have a texture.
		m.BikeTextures = new[] { new Texture { name = "bike0" }, new Texture { name = "bike1" } };
		m.BikerTextures = new[] { new Texture { name = "biker0" }, new Texture { name = "biker1" } };
		m.BikeMat = bikeMat = new Material { mainTexture = m.BikeTextures[0] };
		m.BikerMat = bikerMat = new Material { mainTexture = m.BikerTextures[0] };
		m.Source = m.gameObject.AddComponent<AudioSource>();
		m.ButtonClick = click;
	}

	static void Race()
	{
		var player = new GameObject("Player");
		player.transform.position = new Vector3(-58, 0, 0);
		var generator = new GameObject("TrafficGenerator").AddComponent<TrafficGenerator>();
		generator.PlayerObj = player.transform;
		// True makes these prefabs, outside the scene until instantiated, so they appear only as
		// (Clone) copies.
		generator.Opponent = new GameObject("Opponent", true);
		generator.TrafficPositionsX = new[] { -75f, -65f, -55f, -45f };
		var crash = new GameObject("Crash", true);
		generator.trafficCars = Enumerable.Range(1, 5).Select(i => {
			var car = new GameObject("Car" + i, true).AddComponent<trafficCar>();
			car.speed = 10 + i;
			car.CollisionIns = crash;
			return car.gameObject;
		}).ToArray();
		gameManager = new GameObject("GameManager").AddComponent<GameManager>();
	}
}
