/*
 * Runs the main menu: each button handler shows one panel and hides the rest, plays a click sound,
 * and writes the player's choices into PlayerPrefs. The flow goes environment choice (GameMode),
 * then mode choice (EndlessMode), then either the level panel or a direct load of scene 1, which
 * reads those keys. Every frame, Update refreshes the coin label and shows the bike model and
 * specification that match bike_no. Bike_selected is also written every frame. swaping is the only
 * shown code that changes bike_no, and it steps it forward in a 1 to 10 loop.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    //Main Panel
	public GameObject menuPanel,
	                  helpPanel,
					  LevelPanel,
					  SettingsPanel,
					  Modeselection,
					  envSelection;
	
	/// <summary>
	/// One-based bike index: 1 to 10 maps to bike1 to bike10 and to specification[bike_no - 1],
	/// while Bike_selected stores bike_no - 1.
	/// </summary>
	public int bike_no;

	public bool bike_select;

	public GameObject[] labels;
	
	public GameObject[] buyLock;

	// Bikes

	public GameObject bike1,
	                  bike2,
					  bike3,
					  bike4,
					  bike5,
					  bike6,
					  bike7,
					  bike8,
					  bike9,
					  bike10;

	/// <summary>
	/// Update reads indexes 0 through 9, so this array needs at least ten entries, ordered like
	/// bike1 to bike10.
	/// </summary>
	public GameObject[] specification;

	// coin
	public Text Coins;

	// button
	public Button Play;


	// Start
	void Start()
	{
		// Starting at 1 matches the bike1 and specification[0] state set below, so the first
		// Update frame changes nothing visible.
		bike_no = 1;

		bike_select = true;

		// Panels
		menuPanel.SetActive (true);
		helpPanel.SetActive (false);
		LevelPanel.SetActive(false);
		SettingsPanel.SetActive (false);
		Modeselection.SetActive (false);
		envSelection.SetActive (false);
		// Bikes
		bike1.SetActive (true);
		bike2.SetActive (false);
		bike3.SetActive (false);
		bike4.SetActive (false);
		bike5.SetActive (false);
		bike6.SetActive (false);
		bike7.SetActive (false);
		bike8.SetActive (false);
		bike9.SetActive (false);
		bike10.SetActive (false);

		// Only the first specification is shown at start, matching bike1.
		for (int i = 0; i < specification.Length; i++) {
			if (i == 0)
				specification [i].SetActive (true);
			else
				specification [i].SetActive (false);
			}
	}

	// Update
	void Update()
	{
		// GetInt gives 0 when no "Coins" key has been saved, so a fresh install shows "0".
		Coins.text = PlayerPrefs.GetInt ("Coins").ToString ();

		// swaping keeps bike_no within 1 to 10 once it starts at 1, so Play is only disabled if
		// bike_no is set above 10 elsewhere, for example from the Inspector.
		if (bike_no <= 10)
			Play.interactable = true;
		else
			Play.interactable = false;

		// Each branch hides only the specification of the previous number, such as [9] for bike 1
		// after wrapping from 10, or [2] for bike 4. This keeps a single specification visible
		// only while bike_no moves one step forward as swaping does.
		if (bike_no == 1) {
			specification [9].SetActive (false);
			specification [0].SetActive (true);
			
			// The key holds the zero-based index, so bike 1 is saved as 0 and bike 10 as 9. It is
			// rewritten on every frame the branch runs.
			PlayerPrefs.SetInt("Bike_selected", 0);

			bike1.SetActive (true);
			bike2.SetActive (false);
			bike3.SetActive (false);
			bike4.SetActive (false);
			bike5.SetActive (false);
			bike6.SetActive (false);
			bike7.SetActive (false);
			bike8.SetActive (false);
			bike9.SetActive (false);
			bike10.SetActive (false);
	
		} else if (bike_no == 2) {
			specification [0].SetActive (false);
			specification [1].SetActive (true);

			PlayerPrefs.SetInt("Bike_selected", 1);

			bike1.SetActive (false);
			bike2.SetActive (true);
			bike3.SetActive (false);
			bike4.SetActive (false);
			bike5.SetActive (false);
			bike6.SetActive (false);
			bike7.SetActive (false);
			bike8.SetActive (false);
			bike9.SetActive (false);
			bike10.SetActive (false);
		} else if (bike_no == 3) {
			specification [1].SetActive (false);
			specification [2].SetActive (true);

			PlayerPrefs.SetInt("Bike_selected", 2);

			bike1.SetActive (false);
			bike2.SetActive (false);
			bike3.SetActive (true);
			bike4.SetActive (false);
			bike5.SetActive (false);
			bike6.SetActive (false);
			bike7.SetActive (false);
			bike8.SetActive (false);
			bike9.SetActive (false);
			bike10.SetActive (false);
		} else if (bike_no == 4) {
			specification [2].SetActive (false);
			specification [3].SetActive (true);

			PlayerPrefs.SetInt("Bike_selected", 3);

			bike1.SetActive (false);
			bike2.SetActive (false);
			bike3.SetActive (false);
			bike4.SetActive (true);
			bike5.SetActive (false);
			bike6.SetActive (false);
			bike7.SetActive (false);
			bike8.SetActive (false);
			bike9.SetActive (false);
			bike10.SetActive (false);
		} else if (bike_no == 5) {
			specification [3].SetActive (false);
			specification [4].SetActive (true);

			PlayerPrefs.SetInt("Bike_selected", 4);

			bike1.SetActive (false);
			bike2.SetActive (false);
			bike3.SetActive (false);
			bike4.SetActive (false);
			bike5.SetActive (true);
			bike6.SetActive (false);
			bike7.SetActive (false);
			bike8.SetActive (false);
			bike9.SetActive (false);
			bike10.SetActive (false);
		} else if (bike_no == 6) {
			specification [4].SetActive (false);
			specification [5].SetActive (true);

			PlayerPrefs.SetInt("Bike_selected", 5);

			bike1.SetActive (false);
			bike2.SetActive (false);
			bike3.SetActive (false);
			bike4.SetActive (false);
			bike5.SetActive (false);
			bike6.SetActive (true);
			bike7.SetActive (false);
			bike8.SetActive (false);
			bike9.SetActive (false);
			bike10.SetActive (false);
		} else if (bike_no == 7) {
			specification [5].SetActive (false);
			specification [6].SetActive (true);

			PlayerPrefs.SetInt("Bike_selected", 6);

			bike1.SetActive (false);
			bike2.SetActive (false);
			bike3.SetActive (false);
			bike4.SetActive (false);
			bike5.SetActive (false);
			bike6.SetActive (false);
			bike7.SetActive (true);
			bike8.SetActive (false);
			bike9.SetActive (false);
			bike10.SetActive (false);
		} else if (bike_no == 8) {
			specification [6].SetActive (false);
			specification [7].SetActive (true);

			PlayerPrefs.SetInt("Bike_selected", 7);

			bike1.SetActive (false);
			bike2.SetActive (false);
			bike3.SetActive (false);
			bike4.SetActive (false);
			bike5.SetActive (false);
			bike6.SetActive (false);
			bike7.SetActive (false);
			bike8.SetActive (true);
			bike9.SetActive (false);
			bike10.SetActive (false);
		} else if (bike_no == 9) {
			specification [7].SetActive (false);
			specification [8].SetActive (true);

			PlayerPrefs.SetInt("Bike_selected", 8);

			bike1.SetActive (false);
			bike2.SetActive (false);
			bike3.SetActive (false);
			bike4.SetActive (false);
			bike5.SetActive (false);
			bike6.SetActive (false);
			bike7.SetActive (false);
			bike8.SetActive (false);
			bike9.SetActive (true);
			bike10.SetActive (false);
		} else if (bike_no == 10) {
			specification [8].SetActive (false);
			specification [9].SetActive (true);

			PlayerPrefs.SetInt("Bike_selected", 9);

			bike1.SetActive (false);
			bike2.SetActive (false);
			bike3.SetActive (false);
			bike4.SetActive (false);
			bike5.SetActive (false);
			bike6.SetActive (false);
			bike7.SetActive (false);
			bike8.SetActive (false);
			bike9.SetActive (false);
			bike10.SetActive (true);
		}
	}
	/// <summary>
	/// Only plays the click sound; nothing is bought or unlocked here.
	/// </summary>
	public void buy_btn(){
		AudioController.Instance.ButtonClickSound();
	}

	// Main Menu
	public void MainMenu()
	{
		AudioController.Instance.ButtonClickSound();
		menuPanel.SetActive (true);
		helpPanel.SetActive (false);
		LevelPanel.SetActive (false);
		SettingsPanel.SetActive (false);
		Modeselection.SetActive (false);
		envSelection.SetActive(false);
	}
	/// <summary>
	/// Goes back to the environment panel, not the main menu.
	/// </summary>
	public void back_btn(){
		AudioController.Instance.ButtonClickSound();
		menuPanel.SetActive (false);
		helpPanel.SetActive (false);
		LevelPanel.SetActive (false);
		SettingsPanel.SetActive (false);
		Modeselection.SetActive(false);
		envSelection.SetActive(true);
	}
	/// <summary>
	/// Shows the same panels as ModeChange, used as the way back to mode selection.
	/// </summary>
	public void backToModeSel()
	{
		AudioController.Instance.ButtonClickSound();
		menuPanel.SetActive (false);
		helpPanel.SetActive (false);
		LevelPanel.SetActive (false);
		SettingsPanel.SetActive (false);
		Modeselection.SetActive (true);
		envSelection.SetActive (false);
	}

	// Help me alert menu
	public void HelpMe()
	{
		AudioController.Instance.ButtonClickSound();
		menuPanel.SetActive (false);
		helpPanel.SetActive (true);
		LevelPanel.SetActive (false);
		SettingsPanel.SetActive (false);
		Modeselection.SetActive (false);
		envSelection.SetActive(false);
	}
	
	public void levelSelection(){
		AudioController.Instance.ButtonClickSound();
		menuPanel.SetActive (false);
		helpPanel.SetActive (false);
		LevelPanel.SetActive (true);
		SettingsPanel.SetActive (false);
		Modeselection.SetActive (false);
		envSelection.SetActive(false);
	}

   
    /// <summary>
    /// Shows settings on top of whatever panel is already open, leaving the others untouched, so
    /// backfromSettings only needs to hide it to reveal that panel again.
    /// </summary>
    public void Settings()
	{
		AudioController.Instance.ButtonClickSound();
		SettingsPanel.SetActive (true);
	}
	public void backfromSettings(){
		 AudioController.Instance.ButtonClickSound();
		SettingsPanel.SetActive (false);
	}
	public void ModeChange(){
		AudioController.Instance.ButtonClickSound();
		menuPanel.SetActive(false);
		helpPanel.SetActive(false);
		LevelPanel.SetActive(false);
		SettingsPanel.SetActive (false);
		Modeselection.SetActive (true);
		envSelection.SetActive(false);
	}
	public void EnvSelection(){
		AudioController.Instance.ButtonClickSound();
		menuPanel.SetActive(false);
		helpPanel.SetActive(false);
		LevelPanel.SetActive(false);
		SettingsPanel.SetActive (false);
		Modeselection.SetActive (false);
		envSelection.SetActive(true);
	}
	/// <summary>
	/// GameMode 1 is grass, 2 desert and 3 city. The click sound comes from ModeChange, so it plays
	/// once.
	/// </summary>
	public void GrassEnv(){
		PlayerPrefs.SetInt("GameMode", 1);
		ModeChange();
	}
	public void DesertEnv(){
		PlayerPrefs.SetInt("GameMode", 2);
		ModeChange();
	}
	public void CityEnv(){
		PlayerPrefs.SetInt("GameMode", 3);
		ModeChange();
	}

	/// <summary>
	/// Steps forward and wraps: 1 becomes 2, 9 becomes 10, and 10 becomes 1. A value of 0, or one
	/// above 10, is left unchanged, so the bike shown stays the same.
	/// </summary>
	public void swaping(){
		AudioController.Instance.ButtonClickSound();

		bike_select = true;

		if (bike_no != 0 && bike_no < 10) {
			bike_no = bike_no + 1;		
		} else if (bike_no == 10) {
			bike_no = 1;	
		}
	}

	/// <summary>
	/// EndlessMode is 1 for endless, 0 for story, 2 for knockout and 3 for traffic race. It is saved before scene 1
	/// loads so the race can read it.
	/// </summary>
	public void EndlessStart(){
		PlayerPrefs.SetInt("EndlessMode", 1);
		AudioController.Instance.ButtonClickSound();
		// Loads by build index, so scene order in the build settings decides which scene starts
		// the race.
		UnityEngine.SceneManagement.SceneManager.LoadScene(1); 
	}

	/// <summary>
	/// Story mode does not load the race here. It opens the level panel, whose own buttons continue
	/// the flow, and levelSelection plays the click sound.
	/// </summary>
	public void StoryMode(){
		PlayerPrefs.SetInt("EndlessMode", 0);
		levelSelection();
		
	}
	/// <summary>
	/// Same flow as EndlessStart, but saves mode 2.
	/// </summary>
	public void Knockout(){
		PlayerPrefs.SetInt("EndlessMode", 2);
		AudioController.Instance.ButtonClickSound();
		UnityEngine.SceneManagement.SceneManager.LoadScene(1); 
	}
	/// <summary>
	/// Same flow as EndlessStart, but saves mode 3.
	/// </summary>
	public void trafficRace()
	{
		PlayerPrefs.SetInt("EndlessMode", 3);
		AudioController.Instance.ButtonClickSound();
		UnityEngine.SceneManagement.SceneManager.LoadScene(1); 
	}
}// script end
