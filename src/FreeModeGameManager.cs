/*
 * Runs the free mode UI and sends player input to the EVP.VehicleController that FreeMode last
 * passed through SetSelectedVehicle. Start applies the saved sound and steering preferences, shows
 * panel 0, and aims the camera at the lone tractor, enabling the camera controller shortly
 * afterwards. btnEvents handles the named UI buttons for pause, resume, scene loads and steering
 * mode, and Update feeds the wheel or tilt steering each frame. The headlight and indicator
 * toggles use FreeMode's rigs and switch light objects on the coupled rig's tractor when it is
 * active, otherwise on the lone tractor.
 */
using UnityEngine;
using UnityEngine.UI;
public class FreeModeGameManager : MonoBehaviour {

    /// <summary>
    /// Start and Continue show index 0, and Pause shows index 1. ActivatingPanels keeps exactly one
    /// visible.
    /// </summary>
    public GameObject[] panels;
    /// <summary>
    /// Indexed by the Steer preference: 0 is the steering wheel, whose SteeringWheel Update reads,
    /// 1 is buttons and 2 is tilt.
    /// </summary>
    public GameObject[] steers;
    /// <summary>
    /// Indexed by the Steer preference. Pause selects the entry that matches the current mode.
    /// </summary>
    public GameObject[] preSelectedPanel;
    public EVP.VehicleController vc;
    private FreeMode free;
    /// <summary>
    /// These flags are shared across vehicles. Each toggle flips its flag and acts on whichever
    /// tractor is active at that moment.
    /// </summary>
    public bool isLightOn;
    public bool isleftLightOn;
    public bool isrightLightOn;

    public AudioSource mainAudioSource;
    public AudioSource indicators;
    public AudioClip pauseMenuSound;
    public AudioClip gamePlaySound;
    public AudioClip hornSound;
    public AudioClip btnclick;
    public AudioClip indicatorSound;

      public Sprite[] RightIndicatorsSprite;
      public Sprite[] LeftIndicatorsSprite;
      public GameObject[] indicatorButtons;
   
    void Awake() {
    
    }
	// Use this for initialization
    void Start()
    {
        isLightOn = false;
        isleftLightOn = false;
        isrightLightOn = false;
        // A SoundSystem value of 1 mutes everything through the global listener volume. Any other
        // value, including the unset default of 0, plays at full volume.
        if(PlayerPrefs.GetInt("SoundSystem")==1)
            {
                AudioListener.volume = 0;
           }else{
            AudioListener.volume = 1;
        }
        ActivatingPanels(0);
        // An unset Steer preference reads as 0, which selects the steering wheel.
        SteerControlsSet(PlayerPrefs.GetInt("Steer"));
        // The controller stays disabled while its target is assigned. camActive re-enables it
        // through Invoke 0.1 seconds later.
        Camera.main.GetComponent<EVP.VehicleCameraController>().enabled = false;
        free = GameObject.Find("TrucksManager").GetComponent<FreeMode>();
       
            Camera.main.GetComponent<EVP.VehicleCameraController>().target = free.TrucksFront.transform;
        
        Invoke("camActive", 0.1f);
    }
    public void camActive() {
        Camera.main.GetComponent<EVP.VehicleCameraController>().enabled = true;
    }

    /// <summary>
    /// Names are matched exactly. An unknown name still plays the click but does nothing else.
    /// </summary>
    public void btnEvents(string name) {
        mainAudioSource.PlayOneShot(btnclick);
        switch (name)
        {
            case "Home":
                // Time scale carries across scene loads, so it is reset to 1 here. Otherwise a
                // load after Pause would start with time stopped.
                Time.timeScale = 1;
                Application.LoadLevel("main_menu");
                break;
            case "Retry":
               Time.timeScale = 1;
                Application.LoadLevel(Application.loadedLevel);
                break;
            case "RateUs":
                PlayerPrefs.SetInt("RateUs", 1);
                break;
               case "Continue":
                Time.timeScale = 1;
                  ActivatingPanels(0);
                  mainAudioSource.clip = gamePlaySound;
                   mainAudioSource.loop = true;
                     mainAudioSource.Play();
                     // FindGameObjectsWithTag returns only active objects, so audio on inactive
                     // vehicles is neither re-enabled here nor disabled on Pause.
                     GameObject[] audios = GameObject.FindGameObjectsWithTag("VehicleAudios");
                     foreach (GameObject g in audios)
                     {
                         Debug.Log("Length" + audios.Length);
                         g.GetComponent<AudioSource>().enabled= true;
                     }
                break;
            case "Pause":
                // A time scale of 0 halts physics and Invoke timers, but Update still runs, so
                // steering input keeps being written while paused.
                Time.timeScale = 0;
                 ActivatingPanels(1);
                  mainAudioSource.clip = pauseMenuSound;
                  mainAudioSource.loop = true;
                    mainAudioSource.Play();

                    // The Steer value must be a valid index into preSelectedPanel.
                    preSelectedPanel[PlayerPrefs.GetInt("Steer")].GetComponent<Button>().Select();

                     GameObject[] pauseaudios = GameObject.FindGameObjectsWithTag("VehicleAudios");
                     foreach (GameObject g in pauseaudios)
                     {
                         
                         g.GetComponent<AudioSource>().enabled = false;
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
        }
    }

    /// <summary>
    /// Saves the mode and shows only steers[val]. A value outside the array hides every steering
    /// control.
    /// </summary>
    void SteerControlsSet(int val) {
        PlayerPrefs.SetInt("Steer", val);
        for (int i = 0; i < steers.Length; i++)
        {
            if (i == val)
            {
                steers[i].SetActive(true);
            }
            else{
                steers[i].SetActive(false);
            }
        }
    }
	void ActivatingPanels(int val)
    {
         for (int i = 0; i < panels.Length; i++)
         {
             if(i == val)
             {
                 panels[i].SetActive(true);
             }
             else{
                 panels[i].SetActive(false);
             }
         }
    }

    /// <summary>
    /// Every input method below writes to vc, so it must be assigned first. FreeMode.Start does
    /// this.
    /// </summary>
    public void SetSelectedVehicle(EVP.VehicleController vcon) {
        vc = vcon;
    }
    public void inputControls(int val)
    {
        vc.steerInput = val;
    }
    public void Throttleinput(int val) {
        vc.throttleInput = val;
    }
    public void HandBrakeinput(int val)
    {
        // The handbrake sets both handbrakeInput and brakeInput to the same value.
        vc.handbrakeInput = val;
        vc.brakeInput = val;
    }
    public void brakeinput(int val)
    {
        vc.brakeInput = val;
    }

    public void horn(){
        mainAudioSource.PlayOneShot(hornSound);
    }
    /// <summary>
    /// Chooses the target by whether the rig's tractor, child 0 of Trucks[selectedTruck], is active
    /// in the hierarchy. Its lights are child 5, and the lone tractor's lights are child 6.
    /// </summary>
    public void headlights() {
         if(!isLightOn){
           if(free.Trucks[free.selectedTruck].transform.GetChild(0).gameObject.activeInHierarchy){
              free.Trucks[free.selectedTruck].transform.GetChild(0).GetChild(5).gameObject.SetActive(true);
               isLightOn = true;
           }else{
             free.TrucksFront.transform.GetChild(6).gameObject.SetActive(true);
               isLightOn = true;
           }
        }else{
            if(free.Trucks[free.selectedTruck].transform.GetChild(0).gameObject.activeInHierarchy){
              free.Trucks[free.selectedTruck].transform.GetChild(0).GetChild(5).gameObject.SetActive(false);
               isLightOn = false;
           }else{
             free.TrucksFront.transform.GetChild(6).gameObject.SetActive(false);
               isLightOn = false;
           }
        }
    
    }

    /// <summary>
    /// Left uses index 0 throughout: the button, the light child and the trailer lamp. Turning it
    /// on also lights the rig trailer's matching lamp and halves the camera AudioSource volume
    /// while the indicator sound plays. Turning it off restores the volume to 1.
    /// </summary>
    public void leftIndicator() {
        if(!isleftLightOn)
        {
             // Sprite 0 is shown while the indicator is on and sprite 1 while it is off.
             indicatorButtons[0].GetComponent<Image>().sprite = LeftIndicatorsSprite[0];
            if (free.Trucks[free.selectedTruck].transform.GetChild(0).gameObject.activeInHierarchy)
            {
                free.Trucks[free.selectedTruck].transform.GetChild(0).GetChild(6).GetChild(0).gameObject.SetActive(true);
                free.Trucks[free.selectedTruck].transform.GetChild(1).GetChild(2).GetChild(0).GetChild(0).gameObject.SetActive(true);
                isleftLightOn = true;
                indicators.enabled = true;
                indicators.clip = indicatorSound;
                indicators.Play();
                Camera.main.GetComponent<AudioSource>().volume = 0.5f;
            }
            else
            {
                free.TrucksFront.transform.GetChild(7).GetChild(0).gameObject.SetActive(true);
                isleftLightOn = true;
                 indicators.enabled = true;
                indicators.clip = indicatorSound;
                indicators.Play();
                Camera.main.GetComponent<AudioSource>().volume = 0.5f;
            }

        }else{
             indicatorButtons[0].GetComponent<Image>().sprite = LeftIndicatorsSprite[1];
            if (free.Trucks[free.selectedTruck].transform.GetChild(0).gameObject.activeInHierarchy)
            {
                free.Trucks[free.selectedTruck].transform.GetChild(0).GetChild(6).GetChild(0).gameObject.SetActive(false);
                free.Trucks[free.selectedTruck].transform.GetChild(1).GetChild(2).GetChild(0).GetChild(0).gameObject.SetActive(false);
                isleftLightOn = false;
                // Disabling the AudioSource stops the indicator sound. The on path enables it and
                // calls Play again.
                indicators.enabled = false;
                Camera.main.GetComponent<AudioSource>().volume = 1f;
            }
            else
            {
                free.TrucksFront.transform.GetChild(7).GetChild(0).gameObject.SetActive(false);
                isleftLightOn = false;
                 indicators.enabled = false;
                 Camera.main.GetComponent<AudioSource>().volume = 1f;
            }
        }
    }

    public void rightIndicator()
    {
          // Sprite 0 is assigned before the branch, so on the off path it is replaced at once by
          // sprite 1.
          indicatorButtons[1].GetComponent<Image>().sprite =RightIndicatorsSprite[0];
        if (!isrightLightOn)
        {
            if (free.Trucks[free.selectedTruck].transform.GetChild(0).gameObject.activeInHierarchy)
            {
                free.Trucks[free.selectedTruck].transform.GetChild(0).GetChild(6).GetChild(1).gameObject.SetActive(true);
                free.Trucks[free.selectedTruck].transform.GetChild(1).GetChild(2).GetChild(0).GetChild(1).gameObject.SetActive(true);
                isrightLightOn = true;
                indicators.enabled = true;
                indicators.clip = indicatorSound;
                indicators.Play();
                Camera.main.GetComponent<AudioSource>().volume = 0.5f;
            }
            else
            {
                free.TrucksFront.transform.GetChild(7).GetChild(1).gameObject.SetActive(true);
                isrightLightOn = true;
                indicators.enabled = true;
                indicators.clip = indicatorSound;
                indicators.Play();
                Camera.main.GetComponent<AudioSource>().volume = 0.5f;
            }
        }
        else
        {   indicatorButtons[1].GetComponent<Image>().sprite = RightIndicatorsSprite[1];
            if (free.Trucks[free.selectedTruck].transform.GetChild(0).gameObject.activeInHierarchy)
            {
                free.Trucks[free.selectedTruck].transform.GetChild(0).GetChild(6).GetChild(1).gameObject.SetActive(false);
                free.Trucks[free.selectedTruck].transform.GetChild(1).GetChild(2).GetChild(0).GetChild(1).gameObject.SetActive(false);
                isrightLightOn = false;
                indicators.enabled = false;
                Camera.main.GetComponent<AudioSource>().volume = 1f;
            }
            else
            {
                free.TrucksFront.transform.GetChild(7).GetChild(1).gameObject.SetActive(false);
                isrightLightOn = false;
                indicators.enabled = false;
                Camera.main.GetComponent<AudioSource>().volume = 1f;
            }
        }
    }
	// Update is called once per frame
	void Update () {
        // Mode 1 (buttons) writes nothing here, so steerInput comes only from inputControls called
        // by the UI.
        if(PlayerPrefs.GetInt("Steer") == 0)
            {
              vc.steerInput = steers[0].GetComponent<SteeringWheel>().GetClampedValue();
            }else if(PlayerPrefs.GetInt("Steer") == 2)
            {
                // The accelerometer x reading, measured in g, goes straight in as steerInput, so
                // about -1 to 1 across a full sideways tilt.
                vc.steerInput = Input.acceleration.x;
            }
	}
}
