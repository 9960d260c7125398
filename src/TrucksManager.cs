/*
 * Swaps the player between the standalone front vehicle and full rigs in Trucks when a trailer is
 * attached or detached, each time retargeting the minimap, the GameManager's selected vehicle and
 * the camera, then reporting progress through LevelManager.taskUpdate. Attaching reads which rig
 * to show from the Distination component on parking. The camera view is a shared count that
 * changeCameraAngles steps and setCameraAngles reapplies after every swap, so the chosen view
 * carries over to the new vehicle.
 */
using UnityEngine;
using EVP;
public class TrucksManager : MonoBehaviour {
   
   public AudioSource mainAudioSource;
   public AudioClip attachTruckSound;

    public int selectedTruck;

    private Distination destination;

    public GameObject parking;

    public GameObject attaching;

    public GameObject detaching;
    
    public GameObject TrucksFront; 

	public GameObject[] Trucks;

	public GameObject[] TrucksBack;

	LevelManager levelManager; 
    
    public GameObject level;

    public bool isfirstTruck;

    bl_MiniMap mini;

	public VehicleController vc1;
	GameManager gm;
public int count;
	// Use this for initialization
	void Start () 
	{   
		count = 0;
		destination = parking.GetComponent<Distination>();

		levelManager = level.GetComponent<LevelManager>();

		isfirstTruck = true;

		mini = levelManager.MiniMap.GetComponent<bl_MiniMap>();

		gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		setCameraAngles();
	}
	

	public void AttachingBack()
	{
		mainAudioSource.PlayOneShot(attachTruckSound);
		// this_vehicle below 10 picks the rig index; exactly 10 only advances the task; any other
		// value just plays the sound.
		if(destination.this_vehicle < 10)
		{
		    selectedTruck = destination.this_vehicle;
		    TrucksBack[selectedTruck].SetActive(false);
		    TrucksFront.SetActive(false);
			
            if(levelManager.levelIndex==9)
            {
               // On level 9 the first attach hides the first child of starting[9] and every later
               // attach hides the second.
               if(isfirstTruck)
                {
			    levelManager.starting[9].transform.GetChild(0).gameObject.SetActive(false);
			    	    	    isfirstTruck=false;
                }else
                {
				levelManager.starting[9].transform.GetChild(1).gameObject.SetActive(false);
                }
			}

		    Trucks[selectedTruck].SetActive(true);
		
		    mini.m_Target=Trucks[selectedTruck].transform.GetChild(0).gameObject;
		    setCameraAngles();
			gm.SetSelectedVehicle(Trucks[selectedTruck].transform.GetChild(0).GetComponent<EVP.VehicleController>());

			attaching.SetActive(false);

			levelManager.taskUpdate();
		}else if(destination.this_vehicle == 10)
		{   
    	 	levelManager.taskUpdate();
		}


	}


	public void DetachingBack()
	{
	     // The front vehicle takes the tractor's position and rotation so it appears where the
	     // rig's cab was.
	     Transform tractor = Trucks[selectedTruck].transform.GetChild(0);

	     Trucks[selectedTruck].transform.GetChild(0).gameObject.SetActive(false);
	
	    TrucksFront.transform.position = tractor.position;
	    TrucksFront.transform.rotation = tractor.rotation;
	
	    TrucksFront.SetActive(true);
	
	    mini.m_Target=TrucksFront;
		
		gm.SetSelectedVehicle(TrucksFront.GetComponent<EVP.VehicleController>());
	
      
		setCameraAngles();
		
    if(levelManager.levelIndex==9)
    {
    levelManager.starting[9].transform.GetChild(0).gameObject.SetActive(false);  
    }
	    
		detaching.SetActive(false);

		levelManager.taskUpdate();

	}
	public void changeCameraAngles()
	{   
		// Steps count through 1, 2, 3, 4, 0 and repeats: at 4 it is reset to -1 and the increment
		// makes it 0.
		if(count > 3)
		{
		count = -1;
		}
		count++;

		// Only view 0 makes the camera follow the vehicle's velocity.
		if(count == 0)
		{
			Camera.main.GetComponent<VehicleCameraController>().smoothFollowSettings.followVelocity = true;
		}else{
		Camera.main.GetComponent<VehicleCameraController>().smoothFollowSettings.followVelocity = false;
		}
        

		if(TrucksFront.activeSelf)
		{
		   // Camera pivots are the children of child 8 on the front vehicle and of child 7 of the
		   // tractor on a rig; if no pivot has index count, the target stays as it was.
		   for(int i = 0 ; i < TrucksFront.transform.GetChild(8).childCount ; i++)
		    {
				if(i == count)
				{
				Camera.main.GetComponent<VehicleCameraController>().target=TrucksFront.transform.GetChild(8).GetChild(i);
				Camera.main.GetComponent<VehicleCameraController>().DoSmoothFollow();
				}
		    }
		}else{

		for(int i = 0 ; i < Trucks[selectedTruck].transform.GetChild(0).GetChild(7).childCount ; i++)
		    {
				if(i ==count)
				{
				Camera.main.GetComponent<VehicleCameraController>().target=Trucks[selectedTruck].transform.GetChild(0).GetChild(7).GetChild(i);
				Camera.main.GetComponent<VehicleCameraController>().DoSmoothFollow();
				}
		    }
		}
	}
    
	/// <summary>
	/// Same as changeCameraAngles but without advancing count, so vehicle swaps keep the current
	/// view.
	/// </summary>
	public void setCameraAngles()
	{
		
		if(count == 0)
		{
			Camera.main.GetComponent<VehicleCameraController>().smoothFollowSettings.followVelocity = true;
		}else{
		Camera.main.GetComponent<VehicleCameraController>().smoothFollowSettings.followVelocity = false;
		}

		if(TrucksFront.activeSelf)
		{
		   for(int i = 0 ; i < TrucksFront.transform.GetChild(8).childCount ; i++)
		    {
				if(i == count)
				{
				Camera.main.GetComponent<VehicleCameraController>().target=TrucksFront.transform.GetChild(8).GetChild(i);
				Camera.main.GetComponent<VehicleCameraController>().DoSmoothFollow();
				}
		    }
		}else{

		for(int i = 0 ; i < Trucks[selectedTruck].transform.GetChild(0).GetChild(7).childCount ; i++)
		    {
				if(i ==count)
				{
				Camera.main.GetComponent<VehicleCameraController>().target=Trucks[selectedTruck].transform.GetChild(0).GetChild(7).GetChild(i);
				Camera.main.GetComponent<VehicleCameraController>().DoSmoothFollow();
				}
		    }
		}
	}

}
