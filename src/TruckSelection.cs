/*
 * Shows one truck from the trucks array at a time, points the main camera at its first child, and
 * forwards button input to that child's VehicleController.
 */
using UnityEngine;
using EVP;
public class TruckSelection : MonoBehaviour {

public GameObject[] trucks;

public int index;

public VehicleController vc;

	// Use this for initialization
	void Start () 
	{
		index = 0;
		selectTruck(index);
	}
	
	public void changeTruck()
	{
     index++;
		// Wraps after index 7, so the cycle covers indices 0 to 7.
		if(index > 7)
		{
		 index=0;
		}
		selectTruck(index);
	}

	void selectTruck(int val)
	{
      for(int i = 0; i  < trucks.Length; i++)
		{
			if(val == i)
			{
			trucks[i].SetActive(true);
			Camera.main.GetComponent<VehicleCameraController>().target = trucks[i].transform.GetChild(0);
			vc = trucks[i].transform.GetChild(0).GetComponent<VehicleController>();
			}else
			{
			trucks[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Input goes to whichever VehicleController selectTruck assigned last.
	/// </summary>
	public void inputControls(int val)
	{
		vc.throttleInput = val;
	}

	public void steering(int val)
	{
		vc.steerInput = val;
	}
	public void HandBrake(int val)
	{
		vc.handbrakeInput = val;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
