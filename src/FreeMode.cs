/*
 * Switches free mode between a lone tractor (TrucksFront) and coupled rigs (Trucks), each with a
 * parked trailer in TrucksBack at the same index. AttachingBack reads the vehicle number that the
 * Distination on the parking object recorded, hides the lone tractor and that parked trailer, and
 * activates the rig. DetachingBack reverses this and puts the lone tractor at the rig tractor's
 * pose. After each switch, the minimap target and FreeModeGameManager's driven vehicle are moved
 * to the active tractor, and setCameraAngles aims the camera at the camera point that count
 * selects.
 */
using UnityEngine;
public class FreeMode : MonoBehaviour {

	
  /// <summary>
  /// Index into Trucks and TrucksBack. AttachingBack sets it, and DetachingBack, the camera methods
  /// and FreeModeGameManager's light toggles read it.
  /// </summary>
  public int selectedTruck;

  private Distination destination;

   public GameObject parking;
   public GameObject attaching;
   public GameObject detaching;

   public  GameObject TrucksFront;
   public GameObject[] Trucks;
   public GameObject[] TrucksBack;

   private bl_MiniMap mini;
   public GameObject MiniMap;

    private FreeModeGameManager gm;
    /// <summary>
    /// Index of the camera point to follow. Slot 0 also turns on velocity following.
    /// changeCameraAngles cycles it and setCameraAngles reapplies it.
    /// </summary>
    public int count;
	// Use this for initialization
	void Start () {
	count = 0;
        destination = parking.GetComponent<Distination>();
          mini = MiniMap.GetComponent<bl_MiniMap> ();
          gm = GameObject.Find("FreeModeGameManager").GetComponent<FreeModeGameManager>();
       gm.SetSelectedVehicle(TrucksFront.GetComponent<EVP.VehicleController>());
        setCameraAngles();
	}
	

    public void AttachingBack()
    {
        // A value of 10 or more, which a DestinationPoint sets, skips the coupling, but it is
        // still stored and the camera is still reapplied.
        selectedTruck = destination.this_vehicle;

        if (selectedTruck < 10)
        {
            TrucksBack[selectedTruck].SetActive(false);
            TrucksFront.SetActive(false);
            Trucks[selectedTruck].SetActive(true);

            // Child 0 of each rig is its tractor, so the minimap and the controls follow that
            // child rather than the rig root.
            mini.m_Target = Trucks[selectedTruck].transform.GetChild(0).gameObject;
            gm.SetSelectedVehicle(Trucks[selectedTruck].transform.GetChild(0).GetComponent<EVP.VehicleController>());

            detaching.SetActive(true);
            attaching.SetActive(false);

            // A fifth child under child 1 is the parking point that a detach left on the tractor's
            // pose; the coupled tractor is moved onto it before activation so it appears there.
            if (Trucks[selectedTruck].transform.GetChild(1).childCount > 4) {
                Transform parkingPoint = Trucks[selectedTruck].transform.GetChild(1).GetChild(4);
                Trucks[selectedTruck].transform.GetChild(0).position = parkingPoint.position;
                Trucks[selectedTruck].transform.GetChild(0).rotation = parkingPoint.rotation;
                Trucks[selectedTruck].transform.GetChild(0).gameObject.SetActive(true);

                // The parking point is hidden while coupled and shown again on detach.
                parkingPoint.gameObject.SetActive(false);
            }
        }
        setCameraAngles();
    
    }
    public void DetachingBack()
    {

        // Child 0 is the rig tractor being left. Its pose is where the lone tractor and the
        // parking point end up.
        Transform detachedCar = Trucks[selectedTruck].transform.GetChild(0);
        // More than one child means the parked trailer's parking point is still under TrucksBack;
        // the first detach reparents it under the rig, so later detaches take the else branch.
        if (TrucksBack[selectedTruck].transform.childCount > 1)
        {
            Transform parkingPoint = TrucksBack[selectedTruck].transform.GetChild(1);
            // The parking point is placed on the tractor's current pose.
            parkingPoint.position = detachedCar.position;
            parkingPoint.rotation = detachedCar.rotation;
            Trucks[selectedTruck].transform.GetChild(0).gameObject.SetActive(false);

            // Position and rotation are set before SetActive, so the lone tractor appears at the
            // rig tractor's pose.
            TrucksFront.transform.position = detachedCar.position;
            TrucksFront.transform.rotation = detachedCar.rotation;
            TrucksFront.SetActive(true);

            Transform rigTrailer = Trucks[selectedTruck].transform.GetChild(1);
            // Moves the parking point under the rig's trailer, so the TrucksBack check fails next time.
            parkingPoint.parent = rigTrailer;
            mini.m_Target = TrucksFront;
            gm.SetSelectedVehicle(TrucksFront.GetComponent<EVP.VehicleController>());

        }
        else
        {


            TrucksFront.transform.position = detachedCar.position;
            TrucksFront.transform.rotation = detachedCar.rotation;
            TrucksFront.SetActive(true);

            Trucks[selectedTruck].transform.GetChild(0).gameObject.SetActive(false);

            // This branch expects an earlier detach to have made the parking point child 4 of the
            // rig trailer.
            Trucks[selectedTruck].transform.GetChild(1).GetChild(4).gameObject.SetActive(true);
            mini.m_Target = TrucksFront;
            gm.SetSelectedVehicle(TrucksFront.GetComponent<EVP.VehicleController>());
        }

        // Only the detach button is hidden here. The attaching button stays as AttachingBack left
        // it.
        detaching.SetActive(false);
        setCameraAngles();
    }

    /// <summary>
    /// Advances count through 0 to 4 and wraps. At 3 it becomes 4, and at 4 it is set to -1 and
    /// incremented to 0. If the active tractor has no camera point at that index, the target stays
    /// unchanged.
    /// </summary>
    public void changeCameraAngles() {
        if (count > 3)
        {
            count = -1;
        }
        count++;
        if (count == 0)
        {
            Camera.main.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.followVelocity = true;
        }
        else
        {
            Camera.main.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.followVelocity = false;
        }
        if (TrucksFront.activeSelf)
        {
            // Camera points sit under child 8 of the lone tractor and under child 7 of a rig
            // tractor. The loop only picks the child whose index equals count.
            for (int i = 0; i < TrucksFront.transform.GetChild(8).childCount; i++)
            {
                if (i == count)
                {
                   Camera.main.GetComponent<EVP.VehicleCameraController>().target = TrucksFront.transform.GetChild(8).GetChild(i);
                   Camera.main.GetComponent<EVP.VehicleCameraController>().DoSmoothFollow();
                }
            }
        }
        else
        {
            for (int i = 0; i < Trucks[selectedTruck].transform.GetChild(0).GetChild(7).childCount; i++)
            {
                if (i == count)
                {
                    Camera.main.GetComponent<EVP.VehicleCameraController>().target = Trucks[selectedTruck].transform.GetChild(0).GetChild(7).GetChild(i);
                    Camera.main.GetComponent<EVP.VehicleCameraController>().DoSmoothFollow();
                }
            }
        }
    }

   /// <summary>
   /// Reapplies the current count without advancing it, so after a vehicle switch the camera takes
   /// the same view slot on the newly active tractor.
   /// </summary>
   public void setCameraAngles() {
      
      if (count == 0)
       {
            Camera.main.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.followVelocity = true;
       }
            else
       {
            Camera.main.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.followVelocity = false;
       }
       if (TrucksFront.activeSelf)
       {
           for (int i = 0; i < TrucksFront.transform.GetChild(8).childCount; i++)
           {
               if (i == count)
               {
                    Camera.main.GetComponent<EVP.VehicleCameraController>().target = TrucksFront.transform.GetChild(8).GetChild(i);
                    Camera.main.GetComponent<EVP.VehicleCameraController>().DoSmoothFollow();
               }
           }
       }
       else
       {
           for (int i = 0; i < Trucks[selectedTruck].transform.GetChild(0).GetChild(7).childCount; i++)
           {
               if (i == count)
               {
                   Camera.main.GetComponent<EVP.VehicleCameraController>().target = Trucks[selectedTruck].transform.GetChild(0).GetChild(7).GetChild(i);
                   Camera.main.GetComponent<EVP.VehicleCameraController>().DoSmoothFollow();
               }
           }
       }   

   }
}
