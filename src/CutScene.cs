/*
 * Plays an intro on a timed coroutine. It hides thingsToOff, swings the cut-scene camera to the
 * enemy generator and then to the player, fades, enables thingsToActive, and destroys itself.
 * ChangeCamera retargets SmoothFollow with new angle, distance and height.
 */
using UnityEngine;
using System.Collections;

public class CutScene : MonoBehaviour
{
    public GameObject enemyGenerator;
    public GameObject player;
    public GameObject fadeObj;
    public GameObject cutSceneCam;
    public GameObject[] thingsToActive;
    public GameObject[] thingsToOff;
	
	void Start () 
    {
        StartCoroutine(WaitForEnemiesComing(4));

        foreach (GameObject obj in thingsToOff)
        {
            obj.SetActive(false);
        }
	}  
    
    /// <summary>
    /// Timeline from start: generator shown at 4 s, player view at 8 s, camera frozen from 9 s to
    /// 11 s, fade at 14.5 s, objects enabled at 15.5 s.
    /// </summary>
    IEnumerator WaitForEnemiesComing(float time)
    {
        yield return new WaitForSeconds(time);

        enemyGenerator.SetActive(true);
        ChangeCamera(enemyGenerator.transform, 180, 30, 10);

        yield return new WaitForSeconds(4);

        ChangeCamera(player.transform, 0, 5, 3);

        yield return new WaitForSeconds(1);

        // Disabling SmoothFollow for 2 seconds holds the camera where it is before it resumes
        // following.
        cutSceneCam.GetComponent<SmoothFollow>().enabled = false;

        yield return new WaitForSeconds(2);

        cutSceneCam.GetComponent<SmoothFollow>().enabled = true;

        yield return new WaitForSeconds(3.5f);

        Fade();

        print("fade");

        yield return new WaitForSeconds(1);

        print("aagya");
        
        ActivateThings();

        // The short delay lets the coroutine finish before this object is removed.
        Destroy(gameObject, 0.2f);
    }

    private void ChangeCamera(Transform target, float angle, float distance, float height)
    {
        SmoothFollow sm = cutSceneCam.GetComponent<SmoothFollow>();
        // The camera follows the target's first child, so each target must have at least one
        // child.
        sm.target = target.GetChild(0);
        sm.distance = distance;
        sm.height = height;
        sm.angle = angle;
    }

    private void Fade()
    {
        GameObject fade =  Instantiate(fadeObj, transform.position, transform.rotation);
        Destroy(fade, 2);
    }

    private void ActivateThings()
    {
        foreach (GameObject obj in thingsToActive)
        {
            obj.SetActive(true);
        }
    }
    
}
