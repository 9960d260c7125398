/*
 * Shows the parking button while this object's trigger overlaps a ParkingPoint or DestinationPoint
 * collider, and hides it when the object leaves. While inside, it stores the point's vehicle
 * number in this_vehicle, which FreeMode.AttachingBack reads to pick a rig.
 */
using UnityEngine;

public class Distination : MonoBehaviour {

	public Transform bus;
    public GameObject parkingbtn;
    public int this_vehicle;
    // Use this for initialization
    void Start()
    {
        bus = transform;
    }
	
	// Update is called once per frame
    void Update()
    {
    }

    public void OnTriggerStay(Collider other)
    {
        if (other.tag == "ParkingPoint")
        {
            this_vehicle = other.gameObject.GetComponent<VehicleBehaviour>().vehicle_number;
                parkingbtn.SetActive(true);
        }
        else if (other.tag == "DestinationPoint") {
            // AttachingBack couples only when the number is below 10, so a destination point shows
            // the button but 10 skips the coupling.
            this_vehicle = 10;
            parkingbtn.SetActive(true);
       }
    }
    public void OnTriggerExit(Collider other)
    {
        if (other.tag == "ParkingPoint")
        {
            parkingbtn.SetActive(false);


        }
        else if (other.tag == "DestinationPoint")
        {
           
                parkingbtn.SetActive(false);
        }
    }
}
