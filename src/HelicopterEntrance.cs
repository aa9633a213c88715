/*
 * Brings a helicopter in after 25 seconds. It places the helicopter at start and flies it to
 * destination, spawns a copy of objToGenerate with a rope animation, then flies back to start and
 * destroys this object. canMove gates flight in Update, and spawned decides whether an arrival
 * spawns or ends the sequence.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

public class HelicopterEntrance : MonoBehaviour
{
    public GameObject helicopter;
    public GameObject objToGenerate;
    public GameObject rope;
    public Transform destination;
    public Transform start;
    public Transform spawnPoint;

    private bool canMove;
    private bool spawned;

    private void Start()
    {
        StartCoroutine(WaitForSpawning(25));
    }

    void Update()
    {
        if (!canMove)
            return;

        float distance = Vector3.Distance(helicopter.transform.position, destination.position);

        // An arrival within 0.1 units ends a leg: the first one spawns, and the one after
        // WaitForGoBack swaps the destination ends the sequence.
        if (distance < 0.1f)
        {
            if (!spawned)
            {
                Spawn();
            }
            else
            {
                Destroy(gameObject);
            }
        }
        else
        {
            // Flies at 6 units per second, so a 60-unit leg takes 10 seconds.
            helicopter.transform.position = Vector3.MoveTowards(helicopter.transform.position, destination.position, 6 * Time.deltaTime);

            helicopter.transform.LookAt(destination);
        }
    }

    IEnumerator WaitForSpawning(float time)
    {
        yield return new WaitForSeconds(time);

        helicopter.SetActive(true);
        HelicopterMovement();
    }

    private void HelicopterMovement()
    {
        helicopter.transform.position = start.position;
        
        canMove = true;
    }
    
    private void Spawn()
    {
        // Stopping movement keeps the helicopter hovering while the spawned object descends.
        canMove = false;
        spawned = true;

        GameObject kid = Instantiate(objToGenerate, spawnPoint.position,
            spawnPoint.rotation);

        kid.SetActive(true);
        rope.SetActive(true);

        kid.GetComponent<Animator>().SetTrigger("rope");

        StartCoroutine(WaitForGoBack(kid));
    }

    IEnumerator WaitForGoBack(GameObject obj)
    {
        yield return new WaitForSeconds(2);

        // Parenting the rope to the helicopter makes it travel with the helicopter on the way
        // back.
        rope.transform.parent = helicopter.transform;

        destination = start;

        // The spawned object's NavMeshAgent is turned off as the helicopter leaves.
        obj.GetComponent<NavMeshAgent>().enabled = false;
        
        canMove = true;
    }

}
