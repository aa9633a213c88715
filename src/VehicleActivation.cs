/*
 * Activates the assigned vehicle object once the set number of seconds has passed after Start.
 */
using UnityEngine;
using System.Collections;

public class VehicleActivation : MonoBehaviour {
	
	
	public GameObject Vehicle;
	public float time;
	
	void Start () {
		StartCoroutine (WaitForEntrance (time));
	}
	
	
	IEnumerator WaitForEntrance(float time)
	{
		yield return new WaitForSeconds (time);
		Vehicle.SetActive (true);
	}
}
