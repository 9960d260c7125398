using UnityEngine;
using UnityEngine.UI;
public class ObjectiveManager : MonoBehaviour {
	
public string[] Objectives;
	
public Text objtext;
	
public int currentLevel;
	
	
	// Use this for initialization
	void Start () 
	{    currentLevel=LevelSelection.levelSelected;
	
		// Objectives is indexed by the selected level, so it needs one entry per level.
		objtext.text=Objectives[currentLevel];
	
	if(PlayerPrefs.GetInt("SoundSystem")==1)
		{
		
		Camera.main.GetComponent<AudioSource>().mute=true;

		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
