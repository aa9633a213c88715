/*
 * Drives an enemy that throws grenades or launches missiles at a target. Each frame Throw stops
 * the attack if either side is dead. Otherwise, while the animator's run flag is off, the enemy
 * faces the target and sets the animName bool. On entering the throw or launch state it starts one
 * delayed spawn coroutine, then waits until the idle_crouch state before arming the next throw.
 * The launch speed is worked out from the distance to the target once per throw cycle.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections;

public class ThrowGrenade : MonoBehaviour
{

    public Transform target;
    public Transform spawnPoint;
    public GameObject weapon;
    public GameObject bombIndicator, missileIndicator;
    public string animName = string.Empty;
    public float speed = 10;

    private Animator anim;
    private bool canThrow;
    private GameObject weaponIndicator;
    private float startSpeed;
    private bool isSpeedCalculated;



    void Start()
    {
        anim = GetComponent<Animator>();
        // Keeps the inspector speed so each distance calculation starts from it, not from the last
        // computed speed.
        startSpeed = speed;
    }

    // Update is called once per frame
    void Update()
    {
        Throw();
        
    }

    void LookAtTarget()
    {
        transform.LookAt(target);
    }

    void Throw()
    {
        Health targetHealth = target.GetComponent<Health>();
        // When either side has died, the attack animation bool is cleared every frame.
        if (GetComponent<Health>().die || targetHealth.die)
        {
            UpdateAnimation(false);
            return;
        }
        if (!anim.GetBool("run"))
        {
            LookAtTarget();
            UpdateAnimation(true);
            if ((anim.GetCurrentAnimatorStateInfo(0).IsName("throw_grenade")) || (anim.GetCurrentAnimatorStateInfo(0).IsName("launch_rocket")))
            {
                if (canThrow)
                {
                    // animName picks both the animator bool and the projectile: "throw" spawns a
                    // bomb after 1.6 s, and any other value spawns a missile after 2.1 s.
                    if (animName.Equals("throw"))
                    {
                        StartCoroutine(WaitForGenerateBomb(1.6f));
                    }
                    else
                    {
                        StartCoroutine(WaitForGenerateMissile(2.1f));
                    }
                    // Cleared right away because the state stays active over many frames, so only
                    // one coroutine starts per throw.
                    canThrow = false;
                }
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("idle_crouch"))
            {
                // Reaching crouch idle arms the next throw and makes the next spawn measure the
                // distance again.
                canThrow = true;
                isSpeedCalculated = false;
            }
        }
        else
        {
            UpdateAnimation(false);
        }

    }

    void UpdateAnimation(bool toggle)
    {
        anim.SetBool(animName, toggle);
    }

    void GenerateBomb()
    {
        // The bomb starts at spawnPoint with no rotation, and the force below uses this enemy's
        // forward direction.
        GameObject go = GameObject.Instantiate(weapon, spawnPoint.position, Quaternion.identity);
        go.SetActive(true);
        CalculateSpeedWithDistance();
        // Both projectile kinds get the same tag, whatever tag the template had.
        go.tag = "EnemyMissile";
        go.GetComponent<Rigidbody>().AddForce(transform.TransformDirection(Vector3.forward) * speed);
        Destroy(go, 3f);
    }


    void GenerateMissile()
    {
        // The missile copies the template's own position and rotation, so the active template
        // object marks the launch pose.
        GameObject go = GameObject.Instantiate(weapon, weapon.transform.position, weapon.transform.rotation);
        go.SetActive(true);
        CalculateSpeedWithDistance();
        go.tag = "EnemyMissile";
        HandleSound();
        // exitForce is set before EnableProjectile so the launch uses the distance-based speed.
        go.GetComponent<Projectile>().exitForce = speed;
        go.GetComponent<Projectile>().EnableProjectile();
        Destroy(go, 3f);
    }


    IEnumerator WaitForGenerateBomb(float time)
    {
        bombIndicator.SetActive(true);
        yield return new WaitForSeconds(time);
        GenerateBomb();
        bombIndicator.SetActive(false);
    }

    IEnumerator WaitForGenerateMissile(float time)
    {
        missileIndicator.SetActive(true);
        yield return new WaitForSeconds(time);
        GenerateMissile();
        missileIndicator.SetActive(false);
    }

    void HandleSound()
    {
        // The sound comes from the first fire sound of the GunAtt on the weapon's parent, and the
        // copy is removed after two seconds.
        GameObject s = GameObject.Instantiate(weapon.transform.parent.GetComponent<GunAtt>().sounds.fireSounds[0], transform.position, transform.rotation);
        Destroy(s, 2f);
    }

    void CalculateSpeedWithDistance()
    {
        // The guard stops later spawns in the same cycle from changing the speed until idle_crouch
        // clears the flag.
        if (isSpeedCalculated) return;
        float dist = Vector3.Distance(transform.position, target.position);
        float divisor = 0;
        if (dist < 11)
        {
            divisor = 2;
        }
        else if (dist < 20)
        {
            divisor = 4;
        }
        else
        {
            divisor = startSpeed;
        }
        // With startSpeed 10: under 11 m gives 5, under 20 m gives 7.5; otherwise startSpeed is the
        // divisor, so 10 gives 9.
        speed = startSpeed - (startSpeed / divisor);
        isSpeedCalculated = true;
    }

}
