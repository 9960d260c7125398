using UnityEngine;

/// <summary>
/// Holds a per-vehicle number and has no behaviour of its own.
/// </summary>
public class VehicleBehaviour : MonoBehaviour {

    public int vehicle_number;


	// Use this for initialization
	void Start () 
	{
	 
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
