using UnityEngine;

public class loading : MonoBehaviour {

   int mode;
    
	// Use this for initialization
	void Start () 
	{   
       mode = ModeSelection.mode;
	   // The mode's scene loads after 0.2 seconds; a mode other than 1 or 2 loads nothing.
	   Invoke ("WaitForLoadingAnimation", 0.2f);
	}
	
   void WaitForLoadingAnimation()
	{
	 if(mode == 1)
      {
		  Application.LoadLevelAsync("career_gameplay");     
	  }else if(mode == 2)
      {
		  Application.LoadLevelAsync("free_gameplay");    
	  }
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
