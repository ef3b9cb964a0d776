/*
 * Drives a main menu in which one panel from MenuPanels is shown at a time, switched by the public
 * methods that UI buttons or the Escape key call. Each switch hides every panel in MenuPanels and
 * then turns on the target, so each target panel must be a member of that array. A "Sound"
 * preference pauses the audio listener and picks the button sprite, and an "EndlessMode"
 * preference is stored before the scene at build index 1 is loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour {
    public GameObject[] MenuPanels;
    public GameObject SettingsPanel, HomePanel, BikeSelPanel, ModeSelPanel, LevelSelPanel, LoadingPanel;
    public Texture[] BikeTextures, BikerTextures;
    public Material BikeMat, BikerMat;
    public Sprite SoundOn, SoundOff;
    public Button SoundsBtn;
    public AudioSource Source;
    public AudioClip ButtonClick;

    public static MainMenuManager Instance;
	
	void Start () {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Time.timeScale = 1;
        // Exposes this menu through a static reference that is set on Start, so it is null before
        // then.
        Instance = this;

        // Shows only the first panel at startup, so MenuPanels[0] acts as the opening screen.
        for (int i=0; i<MenuPanels.Length; i++)
        {
            if(i == 0)
                MenuPanels[i].SetActive(true);
            else
                MenuPanels[i].SetActive(false);
        }

        // A missing key reads as 0, so sound starts on for a new install.
        if(PlayerPrefs.GetInt("Sound") == 0)
        {
            AudioListener.pause = false;
            SoundsBtn.image.sprite = SoundOn;
        }
        else
        {
            AudioListener.pause = true;
            SoundsBtn.image.sprite = SoundOff;
        }
    }

    void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
            Back();
    }

    /// <summary>
    /// Goes from home to quitting, from the settings, bike and mode panels to home, and from level
    /// select to mode select; with any other panel showing, such as loading, nothing happens.
    /// </summary>
    public void Back()
    {
        if (HomePanel.activeSelf)
            Application.Quit();
        else if (BikeSelPanel.activeSelf || ModeSelPanel.activeSelf || SettingsPanel.activeSelf)
        {
            for (int i = 0; i < MenuPanels.Length; i++)
                MenuPanels[i].SetActive(false);

            HomePanel.SetActive(true);
        }
        else if (LevelSelPanel.activeSelf)
        {
            for (int i = 0; i < MenuPanels.Length; i++)
                MenuPanels[i].SetActive(false);

            ModeSelPanel.SetActive(true);
        }
    }

    public void Settings()
    {
        for (int i = 0; i < MenuPanels.Length; i++)
            MenuPanels[i].SetActive(false);

        SettingsPanel.SetActive(true);
    }

    public void BikeSelection()
    {
        for (int i = 0; i < MenuPanels.Length; i++)
            MenuPanels[i].SetActive(false);

        BikeSelPanel.SetActive(true);
    }

    public void LevelSelection()
    {
        for (int i = 0; i < MenuPanels.Length; i++)
            MenuPanels[i].SetActive(false);

        LevelSelPanel.SetActive(true);
    }

    public void ModeSelection()
    {
        for (int i = 0; i < MenuPanels.Length; i++)
            MenuPanels[i].SetActive(false);

        ModeSelPanel.SetActive(true);
    }

    public void Home()
    {
        for (int i = 0; i < MenuPanels.Length; i++)
            MenuPanels[i].SetActive(false);

        HomePanel.SetActive(true);
    }

    public void Sounds()
    {
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            PlayerPrefs.SetInt("Sound", 1);
            AudioListener.pause = true;
            SoundsBtn.image.sprite = SoundOff;
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 0);
            AudioListener.pause = false;
            // The click plays only here, because the listener is paused on the other branch.
            Source.PlayOneShot(ButtonClick);
            SoundsBtn.image.sprite = SoundOn;
        }
    }

    public void Play()
    {
        for (int i = 0; i < MenuPanels.Length; i++)
            MenuPanels[i].SetActive(false);

        LoadingPanel.SetActive(true);
        // Scene 1 must be in the build settings; the loading panel stays up until that scene
        // replaces this one.
        SceneManager.LoadSceneAsync(1);
    }

    /// <summary>
    /// Story mode stores 0 and waits for a level choice instead of loading at once.
    /// </summary>
    public void Story()
    {
        PlayerPrefs.SetInt("EndlessMode", 0);
        for (int i = 0; i < MenuPanels.Length; i++)
            MenuPanels[i].SetActive(false);

        LevelSelPanel.SetActive(true);
    }

    public void Endless()
    {
        PlayerPrefs.SetInt("EndlessMode", 1);
        Play();
    }

    public void ChangeTexture(int Pid)
    {
        // Pid must be a valid index into both texture arrays, which are meant to line up by
        // position.
        BikeMat.mainTexture = BikeTextures[Pid];
        BikerMat.mainTexture = BikerTextures[Pid];
    }

    public void MoreGames()
    {
        Application.OpenURL("market://search?q=pub:" + Application.companyName);
    }

    public void RateUs()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
}
