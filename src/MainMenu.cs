    /*
     * Runs the main menu. It shows one panel at a time and applies the saved mute setting,
     * swapping the sound button's sprite when it is toggled. It hides the remove-ads button once
     * that flag is stored, and saves the steering mode that the gameplay scene applies on load.
     * Buttons call ChangeEvents with a name string, and each press plays the click sound.
     */
    using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

	public GameObject[] panels;
    public GameObject[] SelectedSteering;
    public AudioSource ad1;
    public AudioClip buttonclick;
    public Button soundButton;
    public Sprite sound_on;
    public Sprite sound_off;
    public GameObject btnremoveads;
    void Awake() {
    }

	// Use this for initialization
	void Start () {

		// Panel 0 is the main menu, 1 is settings and 2 is the exit confirmation, as ChangeEvents
		// uses them.
		ActivatePanels (0);

        if (PlayerPrefs.GetInt("SoundSystem") == 1)
        {
            soundButton.GetComponent<Image>().sprite = sound_off;
            AudioListener.volume = 0;
        }

        else
        {
            soundButton.GetComponent<Image>().sprite = sound_on;
            AudioListener.volume = 1;
        }

        // Only a stored 1 hides the button; any other value leaves it shown.
        if (PlayerPrefs.GetInt("RemoveAds") == 1)
        {
            btnremoveads.SetActive(false);
        }
    }

	public void ActivatePanels(int val) {
		for (int i = 0; i < panels.Length; i++) {
			if(i == val){
				panels[i].SetActive(true);
			}else {
				panels[i].SetActive(false);
			}
		}
	}

    public void ChangeEvents(string name) {
        ad1.PlayOneShot(buttonclick);
        switch (name)
        {
            case "Play":
                Application.LoadLevel("mode_selection");
                break;
            case "Exit":
                ActivatePanels(2);
                break;
            case "Settings":
                ActivatePanels(1);
                // Highlights the saved mode's button, so SelectedSteering must have entries for
                // modes 0, 1 and 2.
                SelectedSteering[PlayerPrefs.GetInt("Steer")].GetComponent<Button>().Select();
                break;
            case "Cross":
                ActivatePanels(0);
                break;
            case "Home":
                ActivatePanels(0);
                break;
            case "Yes":
                Application.Quit();
                break;

            case "Game1":
                //Open Your Game Link
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game1");
                break;
            case "Game2":
                //Open Your Game Link
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game2");
                break;
            case "Game3":
                //Open Your Game Link
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game3");
                break;
            case "RateUs":
              // The rating and more-apps pages open only once the plugin reports initialization;
              // otherwise the press only plays the click.
              if (PluginsInitialization.isPluginInitialized)
              {
                    Application.OpenURL(ConsoliAds.Instance.RateUsURL());
              }
              break;

            case "MoreApps":
              if (PluginsInitialization.isPluginInitialized)
              {
                    Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
              }
              break;
            case "Buttons":
                SteerControlsSet(1);
                break;

            case "Tilt":
                SteerControlsSet(2);
                break;
            case "Steering":
                SteerControlsSet(0);
                break;
            // Flips between 0 (sound on) and 1 (muted); any other stored value leaves the setting
            // unchanged.
            case "Sounds":
                    if (PlayerPrefs.GetInt("SoundSystem") == 0)
                    {
                        PlayerPrefs.SetInt("SoundSystem", 1);
                        soundButton.GetComponent<Image>().sprite = sound_off;
                        AudioListener.volume = 0;
                    }

                    else if (PlayerPrefs.GetInt("SoundSystem") == 1)
                    {
                        PlayerPrefs.SetInt("SoundSystem", 0);
                        soundButton.GetComponent<Image>().sprite = sound_on;
                        AudioListener.volume = 1;
                    }
            break;

        }
    }
    /// <summary>
    /// Only saves the mode; there is no control object to show here, and GameManager.Start applies
    /// the mode later.
    /// </summary>
    void SteerControlsSet(int val)
    {
        PlayerPrefs.SetInt("Steer", val);
    }
}
