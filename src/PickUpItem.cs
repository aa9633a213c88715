/*
 * Rewards the player once when the player's collider enters this trigger. A "health" item adds up
 * to IncAmount health points over time, and any other name adds IncAmount to the second ammo slot.
 * The sound then plays, the mesh is hidden and the object is destroyed after five seconds.
 */
using UnityEngine;
using System.Collections;

public class PickUpItem : MonoBehaviour
{

    public string itemName = string.Empty;

    private GameObject player;

    public int IncAmount;

    private bool isTriggered;

    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player") && !isTriggered)
        {
            // Set before any reward so a second overlap during the five-second wait is ignored.
            isTriggered = true;
            if (itemName.Equals("health"))
            {
                IncreaseHealth();
            }
            else
            {
                IncreaseAmmo();
            }
            GetComponent<AudioSource>().Play();
            GetComponent<MeshRenderer>().enabled = false;
            // The delay lets the pickup sound finish. It also ends the health coroutine, which
            // runs on this object.
            Destroy(gameObject, 5f);
        }
    }

    private void IncreaseHealth()
    {
        StartCoroutine(Increase());
        
    }

    private void IncreaseAmmo()
    {

        player.GetComponent<Player.PlayerAtts>().ammoBag[1].haveCount += IncAmount;

    }

    private IEnumerator Increase()
    {
        int increment = 1;
         
        // Adds one point every 0.02 s, so 50 points take about a second; it stops once health is
        // 100 or more, before adding to it.
        for (int i = 1; i <= IncAmount; i++)
        {
            yield return new WaitForSeconds(0.02f);
            if (player.GetComponent<Health>().health >= 100)
                break;
            player.GetComponent<Health>().health += increment;
        }
    }

}
