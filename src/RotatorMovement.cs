/*
 * Spins the object about its local z axis at speed degrees per second.
 */
using UnityEngine;

public class RotatorMovement : MonoBehaviour {
	public float speed = 2.0f;
	
	void Update () {
		transform.Rotate(Vector3.forward * speed * Time.deltaTime);
	}
}
