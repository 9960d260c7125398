/*
 * Reacts to trucks inside its trigger. PlayerTrucks call LevelManager.taskUpdate, and Level10Truck
 * shows the detach button. Leaving hides the parking or detach button.
 */
using UnityEngine;
public class EndPoint : MonoBehaviour {
    public GameObject parkingbutton;
    public GameObject detachbutton;
    private LevelManager level;
	// Use this for initialization
	void Start () {
        level = GameObject.Find("LevelManager").GetComponent<LevelManager>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnTriggerStay(Collider other) {
        if (other.tag == "PlayerTrucks")
        {
            
            // OnTriggerStay fires on every physics step while the colliders overlap, so this call
            // repeats for as long as the truck stays inside.
            level.taskUpdate();
        }
        if (other.tag == "Level10Truck")
        {
            detachbutton.SetActive(true);
        }
    }
    public void OnTriggerExit(Collider other) {
        if (other.tag == "PlayerTrucks")
        {
            
            parkingbutton.SetActive(false);
        }
        if (other.tag == "Level10Truck")
        {
            detachbutton.SetActive(false);
        }
    }
}
