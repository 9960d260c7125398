    /*
     * Drives the level selection menu. It reads the highest unlocked level from "Level", puts lock
     * overlays on the buttons beyond it, and shows that level's saved medals and best time.
     * Choosing an unlocked level loads the "loading" scene and passes the choice through the
     * static levelSelected, which the gameplay scripts read.
     */
    using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {
    //All variables related to Medals and time
    public float best_time;
	public int medals;
	public int index;
	public int currentLevel;
	public GameObject[] medal_images;
	public GameObject AllLevels;
	public Text timeText;

	//Activate When Level Is Locked
    public GameObject LevelLocked;
	/// <summary>
	/// Static, so the value outlives the scene load; GameManager and LevelManager read it.
	/// </summary>
	public static int levelSelected;
    public AudioSource ad;
    public AudioClip btnclick;
	// Use this for initialization
	void Start () {
		SetTheLastUnlockedLevel();
        if (PlayerPrefs.GetInt("SoundSystem") == 1)
            AudioListener.volume = 0;
        else
            AudioListener.volume = 1;
    }

	void SetTheLastUnlockedLevel() {

		//Getting Three Variables
		currentLevel = PlayerPrefs.GetInt ("Level");
		GetMedals (currentLevel);
		GetBestTime (currentLevel);

		//Function Calling for medals and all locked levels
		lockedLevels (currentLevel);
		isLevelUnlocked (currentLevel);
		AllLevels.transform.GetChild (currentLevel).GetComponent<Button> ().Select ();
    }

   
    /// <summary>
    /// Child 0 of each level button is its lock overlay; buttons up to index val are unlocked, e.g.
    /// val 2 unlocks buttons 0, 1 and 2.
    /// </summary>
    public void lockedLevels(int val) {
		for (int i = 0; i < AllLevels.transform.childCount;i++) {
			if(i <= val){
				AllLevels.transform.GetChild (i).GetChild (0).gameObject.SetActive (false);
			} else {
				AllLevels.transform.GetChild (i).GetChild (0).gameObject.SetActive (true);
			}
		}
    }
	// Update is called once per frame
	void Update () {
	}

	public void GetMedals(int level_no)
	{
		for (int i = 0; i < medal_images.Length ;i++ )
		{
			// A stored count of n shows the first n medal images: 2 lights images 0 and 1, and 0
			// or unset shows none.
			if (PlayerPrefs.GetInt("Medal" + level_no) != 0 && PlayerPrefs.GetInt("Medal" + level_no) >= i+1)
			{
				medal_images[i].SetActive(true);
				Debug.Log(PlayerPrefs.GetInt("Medal"));
			}
			else
			{
				medal_images[i].SetActive(false);
			}
		}
		
	}

	public void GetBestTime(int level_no)
	{
        // Seconds are split for display: 125 becomes 02:05, and an unset record shows 00:00.
        int minutes = Mathf.FloorToInt(PlayerPrefs.GetInt("Time" + level_no) / 60F);
        int seconds = PlayerPrefs.GetInt("Time" + level_no) - minutes * 60;
        timeText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    //choosing level
    public void isLevelUnlocked(int level_no) {
        ad.PlayOneShot(btnclick);
		index = level_no;

    }

    //selecting levels
	public void Select() {
        ad.PlayOneShot(btnclick);
        // Only levels up to the highest unlocked one can start; any other index shows the locked
        // panel.
        if (index <= currentLevel){ 
			Application.LoadLevel("loading");
			levelSelected = index;
		}
		else{
            LevelLocked.SetActive (true);
		}

    }

    //change events
	public void ChangeEvents(string name) {
        ad.PlayOneShot(btnclick);
        switch (name)
        {
            case "Cross":
                LevelLocked.SetActive(false);
                SetTheLastUnlockedLevel();
                break;
            case "Back":
                Application.LoadLevel("mode_selection");
                break;
        }
    }
}
