using UnityEngine;

/// <summary>A rocket: launched forward from where it stands, with exitForce.</summary>
public class Projectile : MonoBehaviour
{
    public float exitForce;

    public void EnableProjectile()
    {
        GetComponent<Rigidbody>().AddForce(transform.TransformDirection(Vector3.forward) * exitForce);
    }
}
