/*
 * Makes an object explode after a set number of contacts. Collisions and trigger entries count
 * down the same counter. Explode plays effect and sound prefabs, damages nearby bodies with
 * ApplyDamageScript and pushes every Rigidbody in range.
 */
using UnityEngine;
using ET;

public class Explosion : MonoBehaviour
{
    public GameObject explosionFx;
    public GameObject explosionFxSound;
    public float radius = 3.0f;
    public float power = 10.0f;

    private int count = 15;

    private void OnCollisionEnter(Collision col)
    {
        print(col.gameObject);

        // count keeps falling below zero, so only the 15th contact explodes it.
        count--;

        if (count == 0)
            Explode();
    }

    private void OnTriggerEnter(Collider col)
    {
        print(col.gameObject);
        
        count--;
        
        if(count == 0)
            Explode();
    }

    private void Explode()
    {
        Vector3 explosionPos = transform.position;
        // Gathers every collider within radius of the centre; a body with several colliders is
        // handled once per collider.
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);

        InstantiateExplosionFx();
        InstantiateSound();

        foreach (Collider hit in colliders)
        {
            // Only bodies with a Rigidbody are affected.
            if (hit.GetComponent<Rigidbody>())
            {
                Rigidbody rb = hit.GetComponent<Rigidbody>();

                if (rb.GetComponent<ApplyDamageScript>())
                {
                    print("agya");
                    // Unit vector from the explosion centre to the hit body, the direction the
                    // damage is reported in.
                    Vector3 hitDirection = (-transform.position + rb.transform.position).normalized;

                    rb.GetComponent<ApplyDamageScript>()
                        .ApplyDamage(100f, hitDirection, transform.position, power, DamageType.Explosion);
                }

                // The force falls off with distance up to radius; bodies without ApplyDamageScript
                // are still pushed.
                rb.AddExplosionForce(power, explosionPos, radius);
            }
        }
    }

    private void InstantiateExplosionFx()
    {
        GameObject explosion = Instantiate(explosionFx, transform.position, Quaternion.identity);
        // Effect and sound instances remove themselves after 2 seconds.
        Destroy(explosion,2);
    }

    private void InstantiateSound()
    {
        GameObject explosionSound = Instantiate(explosionFxSound, transform.position, Quaternion.identity);
        Destroy(explosionSound, 2);
    }
}
