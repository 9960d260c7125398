/*
 * Routes the player from the mode menu: career mode goes to level selection, while free mode goes
 * through the loading scene only once the stored "Level" reaches 9, and otherwise shows the locked
 * panel.
 */
using UnityEngine;

public class ModeSelection : MonoBehaviour {


	/// <summary>
	/// Static so the loading scene can still read it after this scene unloads: 1 means career, 2
	/// means free.
	/// </summary>
	public static int mode;
	public GameObject lockedPanel;
	public AudioSource ad;
	public AudioClip btnclick;

	void Start () 
	{
		if(PlayerPrefs.GetInt("SoundSystem")==1)
		{
			AudioListener.volume = 0;
		}else{

			AudioListener.volume = 1;
		}
	}

	void Update () 
	{
	 	
	}

	public void freeMode()
	{   
		ad.PlayOneShot(btnclick);
	  if(PlayerPrefs.GetInt("Level") >= 9)
        {  
            mode = 2;
			Application.LoadLevel("loading");
        }
        else
        {
          lockedPanel.SetActive(true);  
        }
	}
	public void clickEvents(string name)
	{
		 ad.PlayOneShot(btnclick);

		if (name == "Cross")
		{				
			lockedPanel.SetActive(false);
		}
		if (name == "Home")
		{				

			Application.LoadLevel("main_menu");
		}


	}
	public void careerMode()
	{  
          mode = 1;
		   ad.PlayOneShot(btnclick);
		   Application.LoadLevel("level_selection");
	}

	
}
