/*
 * Counts elapsed level time every frame while isComplete is true, shows it as mm:ss in two texts,
 * and takes medals away as the time passes the selected level's two limits from Time1 and Time2.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {

public float[] Time1; 
public float[] Time2; 

 public float timeStart;
	
 public Text timerText;

 public Text DialogueTimeText;

 public int levelnumber;
 
 public GameObject[] Medals;

public GameObject[] DialogueMedals;

 public int currentMedals;

 public bool isComplete;

	// Use this for initialization
	void Start () 
	{
		
	timeStart=0f;

	levelnumber=LevelSelection.levelSelected;
	    
	isComplete=true;
	}
	
	// Update is called once per frame
	void Update () 
	{   
		if(isComplete)
		{
	      updateTime();
	      updateMedals();
		}
	}


  public void updateTime()
    {  
	   timeStart += Time.deltaTime;
	   
       int minutes= Mathf.FloorToInt(timeStart/60);
	   
	   // Example: 125.4 seconds gives minutes 2 and seconds FloorToInt(5.4) = 5, shown as "02:05".
	   int seconds=Mathf.FloorToInt(timeStart-(minutes*60));
	   
	   string timer=string.Format("{0:00}:{1:00}",minutes,seconds);
	   
	   timerText.text=timer;

	   DialogueTimeText.text=timer;
    }


   public void updateMedals()
   {  
   	   // Medals are only deactivated here and nothing in this class turns them back on, so passing
   	   // Time2 leaves one medal.
   	   if(timeStart > Time1[levelnumber] && timeStart < Time2[levelnumber])
   	   	   {
	       Medals[2].SetActive(false);  
	       DialogueMedals[2].SetActive(false);                       
           currentMedals = 2;
		   }else if(timeStart > Time2[levelnumber])
		   {
		   Medals[1].SetActive(false);  
		   DialogueMedals[1].SetActive(false);                        
		   currentMedals = 1;
		   }else
		   {
		   currentMedals = 3;
		   }
   }
}
