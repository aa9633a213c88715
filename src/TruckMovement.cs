using UnityEngine;

/// <summary>
/// Holds a level reference; Start and Update do nothing.
/// </summary>
public class TruckMovement : MonoBehaviour {

    public GameObject level;
    void Start () {
	
	}

    // Update is called once per frame
    void Update () {
    }
}
