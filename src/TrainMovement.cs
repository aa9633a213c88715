/*
 * Moves the object back and forth between dest1 and dest2 at 4 units per second. It pauses 10
 * seconds whenever it comes within 0.6 units of the current destination, then heads to the other
 * one.
 */
using UnityEngine;
using System.Collections;

public class TrainMovement : MonoBehaviour {
	
	public Transform dest1, dest2;
	private Transform currentDes;
	private bool move = true;
	private float speed = 4.0f;
	void Start () {
		currentDes = dest1;
	}
	
	void Update () {
		// Returns only when both destinations are missing.
		if (!dest1 && !dest2)
			return;
		float dis = Vector3.Distance (transform.position, currentDes.position);
		if (dis < 0.6f && move) {

			StartCoroutine (Stay (10f));
			// Clearing move stops later frames from starting another pause while the object waits
			// at the stop.
			move = false;
		} else {
			if (move) {

				transform.position = Vector3.MoveTowards (transform.position, currentDes.position, speed * Time.deltaTime);
			}
		}

	}

	IEnumerator Stay(float time)
	{
		yield return new WaitForSeconds (time);
		move = true;
		currentDes = GetCurrentDestination ();
	}

	Transform GetCurrentDestination()
	{
		// Any destination other than dest1 switches to dest1.
		return currentDes == dest1 ? dest2 : dest1;
	}


}
