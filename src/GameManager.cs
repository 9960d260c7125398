    /*
     * Runs a level's gameplay session. The level starts frozen behind an objective screen, and the
     * code switches between menu music and in-game audio, routes on-screen and tilt input into the
     * selected vehicle, and handles pause, retry, next, failure and completion. ActivatingPanels
     * keeps only one entry of panels visible at a time, and SteerControlsSet keeps only one
     * steering control visible, with the mode persisted under "Steer". When the timer reports
     * completion, level progress, medals and best times are saved per level. Lights and indicators
     * toggle child objects of the truck rig reached through the TrucksManager object.
     */
    using UnityEngine;
using UnityEngine.UI;
using EVP;

public class GameManager : MonoBehaviour {
    LevelManager level;
    public GameObject levelmanager;
    Timer timer;
    /// <summary>
    /// Copied from LevelSelection.levelSelected in Start and used as the suffix of the per-level
    /// medal and time keys.
    /// </summary>
    int currentLevel;
    /// <summary>
    /// Every input method and Update write into this controller, so it must be assigned through
    /// SetSelectedVehicle before they run.
    /// </summary>
    public VehicleController vc;

    //Panel Settings
    public GameObject[] panels;
    /// <summary>
    /// Indexed by steering mode to pick the button highlighted when the pause panel opens.
    /// </summary>
    public GameObject[] preSelectedPanel;
    /// <summary>
    /// One control object per steering mode: 0 wheel, 1 buttons, 2 tilt, matching the btnEvents
    /// cases; steers[0] must carry a SteeringWheel.
    /// </summary>
    public GameObject[] steers;
    public GameObject RateUsDialogue;

    public GameObject ObjectiveScreen;

    //Sounds
    public AudioSource mainAudioSource;
    public AudioClip pauseMenuSound;
    public AudioClip btnclick;
    public AudioClip levelFailedSound;
    public AudioClip levelCompleteSound;
    public AudioSource indicators;
    public AudioClip hornSound;
    public AudioClip indicatorSound;

    //Lightings For Vehicles
    public bool isLightOn;
    public bool isleftLightOn;
    public bool isrightLightOn;
    private TrucksManager trucks;

    /// <summary>
    /// Index 0 is shown when an indicator turns on and index 1 when it turns off.
    /// </summary>
    public Sprite[] RightIndicatorsSprite;
    public Sprite[] LeftIndicatorsSprite;
    /// <summary>
    /// Index 0 is the left indicator button, index 1 the right.
    /// </summary>
    public GameObject[] indicatorButtons;

    void Awake() {
    }

    // Use this for initialization
    void Start () {
        // The camera's AudioSource carries the in-game sound; it stays off while the objective
        // screen plays the menu loop, and "Ok" re-enables it.
        Camera.main.GetComponent<AudioSource>().enabled = false;
        mainAudioSource.enabled = true;
        mainAudioSource.clip = pauseMenuSound;
        mainAudioSource.loop = true;
        mainAudioSource.Play();
        isLightOn = false;
        isleftLightOn = false;
        isrightLightOn = false;
    
        level = levelmanager.GetComponent<LevelManager>();
        timer = GetComponent<Timer>();
        currentLevel = LevelSelection.levelSelected;
        ObjectiveScreen.SetActive(true);
        // Freezes scaled time and physics until the player dismisses the objective screen with
        // "Ok".
        Time.timeScale = 0;
        // Reapplies the saved steering mode; an unset key reads 0, the steering-wheel mode.
        SteerControlsSet(PlayerPrefs.GetInt("Steer"));
        // Requires a scene object named exactly TrucksManager; the light and indicator methods all
        // go through it.
        trucks = GameObject.Find("TrucksManager").GetComponent<TrucksManager>();

        // A stored 1 means muted; any other value, including an unset key, plays at full volume.
        if(PlayerPrefs.GetInt("SoundSystem") == 1)
            AudioListener.volume = 0;
        else
            AudioListener.volume = 1;
  
    }

    /// <summary>
    /// Shows panel 2, plays the failure sound once and silences every AudioSource tagged
    /// "VehicleAudios"; time is not frozen here.
    /// </summary>
    public void GameOver() {
        ActivatingPanels(2);
        Camera.main.GetComponent<AudioSource>().enabled = false;
        mainAudioSource.enabled = true;
        mainAudioSource.clip = levelFailedSound;
        mainAudioSource.loop = false;
        mainAudioSource.Play();
    
        GameObject[] vehicleAudios = GameObject.FindGameObjectsWithTag("VehicleAudios");

        foreach (GameObject vehicleAudio in vehicleAudios)
            {
            vehicleAudio.GetComponent<AudioSource>().enabled = false;
            }
    }

    /// <summary>
    /// Results are saved and a completion panel shown only while timer.isComplete is set. Clearing
    /// the flag afterwards means a repeated call only silences camera and vehicle audio, without
    /// saving or unlocking again.
    /// </summary>
    public void LevelComplete() {

        Camera.main.GetComponent<AudioSource>().enabled = false;
        if (timer.isComplete)
        {
            mainAudioSource.enabled = true;
            mainAudioSource.clip = levelCompleteSound;
            mainAudioSource.loop = false;
            mainAudioSource.Play();
            SetMedals(currentLevel, timer.currentMedals);
            // Best time is stored in whole seconds, with timeStart floored, e.g. 83.7 becomes 83.
            SetBestTime(currentLevel, Mathf.FloorToInt(timer.timeStart));
            // Levels 2 and 6 show the normal completion panel plus the rating prompt, until
            // pressing "RateUs" has stored 1.
            if ((currentLevel == 2) || (currentLevel == 6))
            {
                ActivatingPanels(3);
                if (PlayerPrefs.GetInt("RateUs") == 0)
                {
                    RateUsDialogue.SetActive(true);
                }
            }
            else if (currentLevel == 9)
            {
                // Level 9 shows panel 4 instead of panel 3.
                ActivatingPanels(4);
            }
            else
            {
                ActivatingPanels(3);
            }
            // Unlocks only when the highest unlocked level is finished. With "Level" at 3,
            // finishing level 3 stores 4, while replaying level 1 leaves it at 3. The check below
            // 9 keeps the value at 9 or less.
            if (PlayerPrefs.GetInt("Level") == currentLevel && PlayerPrefs.GetInt("Level") < 9)
            {
                PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level") + 1);
            }
            timer.isComplete = false;
        }
        GameObject[] vehicleAudios = GameObject.FindGameObjectsWithTag("VehicleAudios");
        foreach (GameObject vehicleAudio in vehicleAudios)
        {
            vehicleAudio.GetComponent<AudioSource>().enabled = false;
        }
    }

    /// <summary>
    /// Keeps the highest medal count per level under "Medal"+level; an equal count rewrites the
    /// same value and a lower one is ignored.
    /// </summary>
    private void SetMedals(int lvl_no, int current_medal)
    {
        if (current_medal >= PlayerPrefs.GetInt("Medal" + lvl_no))
        { PlayerPrefs.SetInt("Medal" + lvl_no, current_medal); }
    }
    /// <summary>
    /// A stored 0 counts as no record, so the first finish always saves. After that only an equal
    /// or lower time replaces it: with 95 stored, 88 gives 88 and 102 keeps 95.
    /// </summary>
    private void SetBestTime(int lvl_no, int currentTime)
    {
        if (PlayerPrefs.GetInt("Time" + lvl_no) == 0)
        {
            PlayerPrefs.SetInt("Time" + lvl_no, currentTime);
        }
        else if (currentTime <= PlayerPrefs.GetInt("Time" + lvl_no))
        {
            PlayerPrefs.SetInt("Time" + lvl_no, currentTime);
        }
    }

    /// <summary>
    /// Handles every UI button by its name string. Each press plays the click through PlayOneShot,
    /// which leaves the music clip in place; an unknown name only plays the click.
    /// </summary>
    public void btnEvents(string name)
    {
        mainAudioSource.PlayOneShot(btnclick);
        switch (name)
        {
            case "Home":
                // Time must be unfrozen before leaving, because timeScale is not reset by a scene
                // load.
                Time.timeScale = 1;
                Application.LoadLevel("main_menu");
                break;

            case "Retry":
                Time.timeScale = 1;
                Camera.main.GetComponent<AudioSource>().enabled = false;
                // Reloading the current scene with LevelSelection.levelSelected unchanged restarts
                // the same level.
                Application.LoadLevel(Application.loadedLevel);
                break;

            // Resumes from the pause panel: restores time, re-enables vehicle audio, returns to
            // panel 0 and hands the sound back to the camera source.
            case "Continue":
                Time.timeScale = 1;
                GameObject[] vehicleAudios = GameObject.FindGameObjectsWithTag("VehicleAudios");
                foreach (GameObject vehicleAudio in vehicleAudios)
                {
                    vehicleAudio.GetComponent<AudioSource>().enabled = true;
                }
                ActivatingPanels(0);
                Camera.main.GetComponent<AudioSource>().enabled = true;
                Camera.main.GetComponent<AudioSource>().Play();
                mainAudioSource.enabled = false;
                break;

            case "Pause":
                ActivatingPanels(1);
                Camera.main.GetComponent<AudioSource>().enabled = false;
                mainAudioSource.enabled = true;
                mainAudioSource.clip = pauseMenuSound;
                mainAudioSource.loop = true;
                mainAudioSource.Play();
                Time.timeScale = 0;
                // The saved steering mode must be a valid index into preSelectedPanel.
                preSelectedPanel[PlayerPrefs.GetInt("Steer")].GetComponent<Button>().Select();
                GameObject[] pausedAudios = GameObject.FindGameObjectsWithTag("VehicleAudios");
                foreach (GameObject vehicleAudio in pausedAudios)
                {
                    vehicleAudio.GetComponent<AudioSource>().enabled = false;
                }
                break;

            case "Next":
                Time.timeScale = 1;
                // The next level is chosen by bumping the static selection and reloading this same
                // scene, whose Start reads the new value.
                LevelSelection.levelSelected += 1;
                Application.LoadLevel(Application.loadedLevel);
                break;

            // Steering modes chosen from the pause menu take effect at once and are saved.
            case "Buttons":
                SteerControlsSet(1);
                break;

            case "Tilt":
                SteerControlsSet(2);
                break;

            case "Game1":
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game1");
                break;

            case "Game2":
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game2");
                break;

            case "Game3":
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game3");
                break;

            case "Steering":
                SteerControlsSet(0);
                break;

            case "RateUs":
              // Stored before the page opens so LevelComplete stops showing the prompt; the page
              // itself opens only once the plugin reports initialization.
              PlayerPrefs.SetInt("RateUs", 1);
              if (PluginsInitialization.isPluginInitialized)
              {
                  Application.OpenURL(ConsoliAds.Instance.RateUsURL());

              }
              break;

            case "Dismiss":
                RateUsDialogue.SetActive(false);
                break;

            // Dismisses the objective screen shown in Start: unfreezes time, shows panel 0 and
            // switches from the menu loop to the looping camera audio.
            case "Ok":
                Time.timeScale = 1;
                ObjectiveScreen.SetActive(false);
                ActivatingPanels(0);
                mainAudioSource.enabled = false;
                Camera.main.GetComponent<AudioSource>().enabled = true;
                Camera.main.GetComponent<AudioSource>().loop = true;
                Camera.main.GetComponent<AudioSource>().Play();
                break;
        }
    }

    /// <summary>
    /// Shows only the panel at val and hides the rest; a val outside the array hides all of them.
    /// </summary>
    void ActivatingPanels(int val) {
        for(int i = 0; i < panels.Length; i++) {
            if (i == val) {
                panels[i].SetActive(true);
            }
            else{
                panels[i].SetActive(false);
            }
        }


    }

    /// <summary>
    /// Saves the mode and shows only steers[val]. Update then reads the wheel for mode 0 or the
    /// accelerometer for mode 2, while mode 1 relies on inputControls.
    /// </summary>
    void SteerControlsSet(int val)
    {
        PlayerPrefs.SetInt("Steer", val);
        for (int i = 0; i < steers.Length; i++)
        {
            if (i == val)
            {
                steers[i].SetActive(true);
            }
            else 
            {
                steers[i].SetActive(false);
            }
        }
    }
    public void SetSelectedVehicle(EVP.VehicleController vcon) {
        vc = vcon;
    }

    /// <summary>
    /// The horn plays on the shared music source, so it replaces whatever clip that source held.
    /// </summary>
    public void horn() {
        mainAudioSource.enabled = true;
        mainAudioSource.clip = hornSound;
        mainAudioSource.loop = false;
        mainAudioSource.Play();
    }

    /// <summary>
    /// Steering value from the on-screen buttons; in modes 0 and 2, Update overwrites it every
    /// frame.
    /// </summary>
    public void inputControls(int val) {
        vc.steerInput = val;
    }

    /// <summary>
    /// Trucks[selectedTruck]'s tractor shown means the coupled rig is driven; otherwise the
    /// light lives under TrucksFront, so the child indices differ per model.
    /// </summary>
    public void headlights() {
        if (isLightOn == false)
        {
            // activeInHierarchy is used, so the rig path is taken only when the Trucks entry
            // itself is active too.
            if (trucks.Trucks[trucks.selectedTruck].transform.GetChild(0).gameObject.activeInHierarchy)
            {
                trucks.Trucks[trucks.selectedTruck].transform.GetChild(0).GetChild(5).gameObject.SetActive(true);
                isLightOn = true;
            }
            else 
            {
                trucks.TrucksFront.transform.GetChild(6).gameObject.SetActive(true);
                isLightOn = true;
            }
        }
        else
        {
            if (trucks.Trucks[trucks.selectedTruck].transform.GetChild(0).gameObject.activeInHierarchy)
            {
                trucks.Trucks[trucks.selectedTruck].transform.GetChild(0).GetChild(5).gameObject.SetActive(false);
                isLightOn = false;
            }
            else 
            {
                trucks.TrucksFront.transform.GetChild(6).gameObject.SetActive(false);
                isLightOn = false;
            }
        }
    }

    /// <summary>
    /// Toggles the button sprite and the lamps: one lamp on the front truck, or two on the rig
    /// under children 0 and 1. It also starts the indicator clip and halves the camera audio so the
    /// ticking stands out.
    /// </summary>
    public void leftIndicator() {
        if (isleftLightOn == false)
        {
            indicatorButtons[0].GetComponent<Image>().sprite = LeftIndicatorsSprite[0];
            if (trucks.Trucks[trucks.selectedTruck].transform.GetChild(0).gameObject.activeInHierarchy)
            {
                trucks.Trucks[trucks.selectedTruck].transform.GetChild(0).GetChild(6).GetChild(0).gameObject.SetActive(true);
                trucks.Trucks[trucks.selectedTruck].transform.GetChild(1).GetChild(2).GetChild(0).GetChild(0).gameObject.SetActive(true);
                isleftLightOn = true;
                indicators.enabled = true;
                indicators.clip = indicatorSound;
                indicators.Play();
                Camera.main.GetComponent<AudioSource>().volume = 0.5f;
            }
            else 
            {
                trucks.TrucksFront.transform.GetChild(7).GetChild(0).gameObject.SetActive(true);
                isleftLightOn = true;
                indicators.enabled = true;
                indicators.clip = indicatorSound;
                indicators.Play();
                Camera.main.GetComponent<AudioSource>().volume = 0.5f;
            }
        }
        else
        {
            indicatorButtons[0].GetComponent<Image>().sprite = LeftIndicatorsSprite[1];
            if (trucks.Trucks[trucks.selectedTruck].transform.GetChild(0).gameObject.activeInHierarchy)
            {
                trucks.Trucks[trucks.selectedTruck].transform.GetChild(0).GetChild(6).GetChild(0).gameObject.SetActive(false);
                trucks.Trucks[trucks.selectedTruck].transform.GetChild(1).GetChild(2).GetChild(0).GetChild(0).gameObject.SetActive(false);
                isleftLightOn = false;
                // The indicators source and the camera volume are shared with rightIndicator, so
                // switching either side off stops the sound and restores full volume even if the
                // other side is still on.
                indicators.enabled = false;
                Camera.main.GetComponent<AudioSource>().volume = 1;
            }
            else 
            {
                trucks.TrucksFront.transform.GetChild(7).GetChild(0).gameObject.SetActive(false);
                isleftLightOn = false;
                indicators.enabled = false;
                Camera.main.GetComponent<AudioSource>().volume = 1;
            }

        }
    }

    /// <summary>
    /// Mirrors leftIndicator, using the index-1 lamp children and indicatorButtons[1].
    /// </summary>
    public void rightIndicator () {
        if (isrightLightOn == false)
        {
            indicatorButtons[1].GetComponent<Image>().sprite = RightIndicatorsSprite[0];
            if (trucks.Trucks[trucks.selectedTruck].transform.GetChild(0).gameObject.activeInHierarchy)
            {
                trucks.Trucks[trucks.selectedTruck].transform.GetChild(0).GetChild(6).GetChild(1).gameObject.SetActive(true);
                trucks.Trucks[trucks.selectedTruck].transform.GetChild(1).GetChild(2).GetChild(0).GetChild(1).gameObject.SetActive(true);
                isrightLightOn = true;
                indicators.enabled = true;
                indicators.clip = indicatorSound;
                indicators.Play();
                Camera.main.GetComponent<AudioSource>().volume = 0.5f;
            }
            else 
            {
                trucks.TrucksFront.transform.GetChild(7).GetChild(1).gameObject.SetActive(true);
                isrightLightOn = true;
                indicators.enabled = true;
                indicators.clip = indicatorSound;
                indicators.Play();
                Camera.main.GetComponent<AudioSource>().volume = 0.5f;
            }
        }
        else
        {
            indicatorButtons[1].GetComponent<Image>().sprite = RightIndicatorsSprite[1];
            if (trucks.Trucks[trucks.selectedTruck].transform.GetChild(0).gameObject.activeInHierarchy)
            {
                trucks.Trucks[trucks.selectedTruck].transform.GetChild(0).GetChild(6).GetChild(1).gameObject.SetActive(false);
                trucks.Trucks[trucks.selectedTruck].transform.GetChild(1).GetChild(2).GetChild(0).GetChild(1).gameObject.SetActive(false);
                isrightLightOn = false;
                indicators.enabled = false;
                Camera.main.GetComponent<AudioSource>().volume = 1;
            }
            else 
            {
                trucks.TrucksFront.transform.GetChild(7).GetChild(1).gameObject.SetActive(false);
                isrightLightOn = false;
                indicators.enabled = false;
                Camera.main.GetComponent<AudioSource>().volume = 1;
            }
        }
    }

    public void Throttleinput(int val) {
        vc.throttleInput = val;
    }
    /// <summary>
    /// The handbrake button drives the normal brake with the same value.
    /// </summary>
    public void HandBrakeinput(int val) {
        vc.handbrakeInput = val;
        vc.brakeInput = val;
    }
    public void brakeinput(int val) {
        vc.brakeInput = val;
    }
	// Update is called once per frame
	void Update () {
	  // The mode is read from PlayerPrefs every frame: mode 0 takes the wheel's clamped value and
	  // mode 2 the device tilt, while mode 1 keeps the value set by inputControls.
	  if(PlayerPrefs.GetInt("Steer") == 0)
        {
            vc.steerInput = steers[0].GetComponent<SteeringWheel>().GetClampedValue();
        }
     else if(PlayerPrefs.GetInt("Steer") == 2)
        {
            // Input.acceleration.x is the device's sideways acceleration in units of g, passed
            // through unscaled.
            vc.steerInput = Input.acceleration.x;
        }
        
    }
}
