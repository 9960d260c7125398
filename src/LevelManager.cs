    /*
     * Sets up the selected level. It activates that level's object from starting, places the truck
     * at the level's starting point, aims the vehicle camera and mini-map at it, and gives
     * GameManager the VehicleController to drive. Each level owns an ordered list of destination
     * points. taskUpdate steps through that list one point at a time, retargets the mini-map
     * marker, and reports completion to GameManager after the last point. The level number from
     * LevelSelection indexes both Destinations and starting.
     */
    using UnityEngine;

[System.Serializable]
public class Destinations {

	public GameObject StartingPoint;
	public GameObject[] DestinationPoint;
}
public class LevelManager : MonoBehaviour {

	//Level Variables For Destinations
	public Destinations[] Destinations;
    /// <summary>
    /// Position in the current level's DestinationPoint list; starts at 0 and is raised only by
    /// taskUpdate.
    /// </summary>
    int destination_index;
	public int levelIndex;

	//Getting activated truck
	private TrucksManager trucksManager;
	GameManager gm;

	//Level Variables for Trucks and Respective Trucks
	public GameObject Trucks;
	public GameObject[] starting;

	//Mini Map Variables
	public GameObject MiniMap;
	public GameObject DestinationChange;
	bl_MiniMap mini;
	bl_MiniMapItem miniItem;
	void Start () {

        //Selected Destination And Truck
		levelIndex = LevelSelection.levelSelected;
        trucksManager = Trucks.GetComponent<TrucksManager>();

        //Mini Map Variables
        mini = MiniMap.GetComponent<bl_MiniMap>();
        miniItem = DestinationChange.GetComponent<bl_MiniMapItem>();
        // currentDestination is read here with index 0, so Destinations must hold an entry at
        // levelIndex.
        miniItem.Target = currentDestination.transform;
		AllLevels(levelIndex);
		// Requires a scene object named exactly GameManager.
		gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		currentDestination.SetActive(true);

        // Level 1 drives the tractor under Trucks[0], matching its placement in startingPositions;
        // every other level drives TrucksFront.
        if (levelIndex == 1)
        { gm.SetSelectedVehicle(trucksManager.Trucks[0].transform.GetChild(0).GetComponent<EVP.VehicleController>()); }
        else
        { gm.SetSelectedVehicle(trucksManager.TrucksFront.GetComponent<EVP.VehicleController>()); }

	}

	public void camActive() {
		Camera.main.GetComponent<EVP.VehicleCameraController>().enabled = true;
	}

	public Destinations currentLevel { 
		get{
			return Destinations[levelIndex];
		} 
	}
    public GameObject currentDestination
    {
        get
        {
            return currentLevel.DestinationPoint[destination_index];
        }
    }

    public GameObject currentStartingPoint
    {
        get
        {
            return currentLevel.StartingPoint;
        }
    }
	/// <summary>
	/// Activates only starting[val] and positions the truck and first destination for it; every
	/// other level object is switched off.
	/// </summary>
	public void AllLevels(int val) {
		for (int i = 0; i < starting.Length; i++) {
			if(i == val){
				startingPositions(i);
				firstDestination(i);
				starting[i].SetActive(true);
			}else{
				starting[i].SetActive(false);
			}
        }
    }
	public void startingPositions(int val) {
		if (val == 1) {
			trucksManager.Trucks[0].transform.position = currentStartingPoint.transform.position;
			trucksManager.Trucks[0].transform.rotation = currentStartingPoint.transform.rotation;
			trucksManager.Trucks[0].SetActive(true);
			trucksManager.TrucksFront.SetActive(false);
			// The camera controller is disabled while its target changes and re-enabled 0.3
			// seconds later through camActive. Invoke counts scaled time, so while time is frozen
			// the call waits until play resumes.
			Camera.main.GetComponent<EVP.VehicleCameraController>().enabled = false;
			Camera.main.GetComponent<EVP.VehicleCameraController>().target = trucksManager.Trucks[0].transform.GetChild(0);
			Invoke("camActive",0.3f);
			mini.m_Target = trucksManager.Trucks[0].transform.GetChild(0).gameObject;
            
        }else{
			if (val == 0) {
				// Level 0 tags child 1 of TrucksBack[0] as "DestinationPoint", and level 9 tags a
				// child inside the Trucks[0] rig as "Level10Truck".
				trucksManager.TrucksBack[val].transform.GetChild (1).tag = "DestinationPoint";
			}
			if (val == 9) {
				trucksManager.Trucks[0].transform.GetChild(0).GetChild(0).tag = "Level10Truck";
			}
			// For all levels except 1, TrucksFront is moved to the start point, and its active
			// state is left unchanged.
			trucksManager.TrucksFront.transform.position = currentStartingPoint.transform.position;
			trucksManager.TrucksFront.transform.rotation = currentStartingPoint.transform.rotation;
			Camera.main.GetComponent<EVP.VehicleCameraController> ().enabled = false;
			Camera.main.GetComponent<EVP.VehicleCameraController> ().target = trucksManager.TrucksFront.transform;
			Invoke("camActive",0.3f);
		} 
    }

    /// <summary>
    /// For every level except 1, the level object is moved onto the first destination point, and
    /// that point's own mesh is hidden.
    /// </summary>
    public void firstDestination(int val) {
		if (val != 1) {
			starting[val].transform.position = currentLevel.DestinationPoint[0].transform.position;
			starting[val].transform.rotation = currentLevel.DestinationPoint[0].transform.rotation;
			currentLevel.DestinationPoint [0].GetComponent<MeshRenderer> ().enabled = false;
		}
		// Level 9 also places its first two children at destination points 0 and 2, so that level
		// needs at least three points.
		if (val == 9) {
			starting [val].transform.GetChild (0).position = currentLevel.DestinationPoint [0].transform.position;
			starting [val].transform.GetChild (0).rotation = currentLevel.DestinationPoint [0].transform.rotation;
			starting [val].transform.GetChild (1).position = currentLevel.DestinationPoint [2].transform.position;
			starting [val].transform.GetChild (1).rotation = currentLevel.DestinationPoint [2].transform.rotation;
			currentLevel.DestinationPoint [2].GetComponent<MeshRenderer> ().enabled = false;
		}
    }

	// Update is called once per frame
	void Update () {
    }

    /// <summary>
    /// Runs when a destination is reached. With three points, calls at index 0 and 1 advance to 1
    /// and 2, and the call at index 2 completes the level. The mini-map target is cleared before
    /// the swap and set to the new point afterwards.
    /// </summary>
    public void taskUpdate () {
        if (destination_index < currentLevel.DestinationPoint.Length - 1)
        {
            miniItem.Target = null;
            currentDestination.SetActive(false);
            destination_index++;
            Debug.Log(currentDestination.name);
            currentDestination.SetActive(true);
            miniItem.Target = currentDestination.transform;
            // On level 9, reaching the third point reveals a child under the level object's second
            // child.
            if (levelIndex == 9 && destination_index == 2)
            {
				starting [levelIndex].transform.GetChild (1).GetChild (1).gameObject.SetActive (true);
            }
        }
        else
        {
            gm.LevelComplete();
        }
    }
}
