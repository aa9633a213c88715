/*
 * Runs one enemy's movement with two modes. An enemy whose timeForChange is left at zero and which
 * has EnemyShooting rides a truck: it is parented under the truck's first child while the truck
 * drives to the "TruckStopper" point. It then jumps off, walks to shootingPoint, and the truck
 * drives back to "Starting". Any other enemy waits a random number of whole seconds and then walks
 * to shootingPoint. The coroutines start the jump and the return trip, and changeNow tells Update
 * when a walk to shootingPoint is due.
 */
using ET;
using System.Collections;
using UnityEngine;
using Player;
using UnityEngine.AI;
using UnityEngine.UI;

public class ChangeShootingPoint : MonoBehaviour
{
    [HideInInspector] public Transform shootingPoint;
    [HideInInspector] public bool canTruckMove;

    private NavMeshAgent agent;
    private bool changeNow;

    public float timeForChange;
    public GameObject truck;
    public GameObject truckEndPoint;
    public GameObject truckStartingPoint;

    private bool dropped;
    private bool destroyed;
    private float jumpDelay;

	void Start () 
    {
        agent = GetComponent<NavMeshAgent>();
        truck = GameObject.Find("Truck");
        truckEndPoint = GameObject.FindGameObjectWithTag("TruckStopper");
        truckStartingPoint = GameObject.Find("Starting");

        // The zero check runs before the random reassignment below, so only the Inspector value
        // picks truck riders; their shooting stays off until JumpScene.
        if (timeForChange == 0 && GetComponent<EnemyShooting>())
        {
            GetComponent<EnemyShooting>().enabled = false;
            canTruckMove = true;
        }

        timeForChange = GetRandomChangeTime();

        // Truck riders get no walk timer here; Wait starts theirs once they leave the truck.
        if (!canTruckMove)
        {
            StartCoroutine(WaitForPositionChange(timeForChange));
        }         
	}
	
	void Update () 
    {
        if (canTruckMove && !destroyed)
        {
            // The enemy is re-parented every frame until it drops, so it follows the truck's first
            // child.
            if (!dropped) 
            {
                transform.parent = truck.transform.GetChild(0);
                GetComponent<NavMeshAgent>().baseOffset = 1.2f;
            }

            MoveTruck(truckEndPoint.transform);
        }

        // Walking needs shootingPoint to be assigned from outside and changeNow to be set by
        // WaitForPositionChange.
        if (!shootingPoint || !changeNow || !agent)
            return;

        float distanceBtw = Vector3.Distance(transform.position, shootingPoint.position);

        // Within 0.6 units the enemy counts as arrived: the agent stops and shooting or throwing
        // takes over again.
        if (distanceBtw < 0.6f)
        {
            agent.Stop();
            ToggleAnimation(false);
            changeNow = false;
        }
        else
        {
            transform.LookAt(shootingPoint.position);
            agent.SetDestination(shootingPoint.position);
            agent.Resume();
            ToggleAnimation(true);
        }
	}

    private void MoveTruck(Transform end)
    {
        float distanceBtw = Vector3.Distance(truck.transform.position, end.position);

        // The truck reaches an end point twice. On the first arrival dropped is false and the jump
        // starts; on the second, after WaitForJumping has swapped in the start point, destroyed
        // stops all truck movement.
        if (distanceBtw < 0.6f)
        {        
            if (!dropped)
                JumpScene();
            else
                destroyed = true;
        }
        else 
        { 
            truck.transform.LookAt(end);
            // Moves the truck at 1 unit per second, so 10 units of road take 10 seconds.
            truck.transform.position = Vector3.MoveTowards(truck.transform.position, end.position, 1 * Time.deltaTime);  
        } 
    }

    private void ToggleAnimation(bool on)
    {
        GetComponent<Animator>().SetBool("run", on);

        // Enemies without EnemyShooting are handled as grenade throwers and use ThrowGrenade's
        // animation flag.
        if(GetComponent<EnemyShooting>())
            GetComponent<Animator>().SetBool("shoot", !on);
        else
            GetComponent<Animator>().SetBool(GetComponent<ThrowGrenade>().animName, !on);

        GetComponent<ArmedEnemyShootingPoint>().enabled = !on;
     }

    IEnumerator WaitForPositionChange(float time)
    {
        yield return new WaitForSeconds(time);

        changeNow = true;
    }

    IEnumerator WaitForJumping(float time)
    {
        yield return new WaitForSeconds(time);

        truckEndPoint = truckStartingPoint;
        canTruckMove = true;
    }

    IEnumerator Wait(float time)
    {
        GetComponent<NavMeshAgent>().baseOffset = 0.8f;

        yield return new WaitForSeconds(time);
        
        transform.parent = null;

        // Resets the truck's first child to a fixed local position after the enemy is unparented.
        truck.transform.GetChild(0).localPosition = new Vector3(-9.1f, -12f, 9f);

        GetComponent<Animator>().SetTrigger("jump");
        // The enemy starts walking to shootingPoint 2.5 seconds after the jump animation.
        StartCoroutine(WaitForPositionChange(2.5f));
        GetComponent<NavMeshAgent>().baseOffset = -0.03f;
    }

    private void JumpScene()
    {
        // The float overload gives a delay anywhere from 1 to 3 seconds before the jump.
        jumpDelay = Random.Range(1f, 3f);
        
        StartCoroutine(Wait(jumpDelay));
        dropped = true;
        canTruckMove = false;
        GetComponent<EnemyShooting>().enabled = true;
        // After 5 seconds the truck heads back to the start point, whether or not the jump delay
        // has finished.
        StartCoroutine(WaitForJumping(5f));
    }
   
    private float GetRandomChangeTime()
    {
        // The integer overload excludes the upper bound, so the wait is 1, 2, 3, 4 or 5 seconds.
        return Random.Range(1, 6);
    }
}
