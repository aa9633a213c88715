/*
 * Moves the player to this object's first child. If PlayerPrefs has no "TutorialDone" flag, it
 * runs a timed tutorial that highlights each UI element in turn with a caption. When the tutorial
 * ends it shows the ready button and tops up grenades and one ammo slot. If the flag is set, it
 * activates the second child instead.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Player;
public class CreateTutorial : MonoBehaviour
{
    public GameObject tutorialUI;
    public GameObject touchImage;
    public GameObject description;
    public GameObject readyBtn;
    public ThrowableBag Grenades;
    public GameObject[] tweenScaledObjects;

    /// <summary>
    /// Captions are matched to tweenScaledObjects by position, so that array may hold at most five
    /// entries.
    /// </summary>
    private string[] descriptions;

    private void Start () 
	{
        
        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
        playerObj.transform.position = transform.GetChild(0).position;

        descriptions = new string[5];

        if (PlayerPrefs.GetInt("TutorialDone", 0).Equals(0))
        {
            tutorialUI.SetActive(true);
            AssignDescriptions();
            StartCoroutine(DelayInUI(6));
        }
        else
        {
            transform.GetChild(1).gameObject.SetActive(true);
        }
    }

    private void AssignDescriptions()
    {
        descriptions[0] = "Press to couch the player.";
        descriptions[1] = "Long Press to make projectile.";
        descriptions[2] = "Press Fire to start shooting.";
        descriptions[3] = "Reload.";
        descriptions[4] = "Change weapon.";
    }

    /// <summary>
    /// Timing: the first highlight appears 6 + 1.2 seconds in, and each element takes 7.2 seconds.
    /// With five elements, the ready button appears after 6 + 36 = 42 seconds.
    /// </summary>
    IEnumerator DelayInUI(float time)
    {
        yield return new WaitForSeconds(time);

        touchImage.SetActive(false);
        description.GetComponent<Text>().text = string.Empty;

        int i = 0;

        foreach (GameObject obj in tweenScaledObjects)
        {
            yield return new WaitForSeconds(1.2f);
            ToggleTweenScale(obj, true, i);
            yield return new WaitForSeconds(6);
            ToggleTweenScale(obj, false, i);
            i++;
        }

        ActivateReady();
    }

    private void ToggleTweenScale(GameObject obj, bool toggle, int i)
    {
        // Enabling TweenScale draws attention to the element; disabling it stops the effect and
        // clears the caption.
        obj.GetComponent<TweenScale>().enabled = toggle;
        
        if(toggle)
            description.GetComponent<Text>().text = descriptions[i];
        else
            description.GetComponent<Text>().text = string.Empty;
    }

    private void ActivateReady()
    {
        readyBtn.SetActive(true);
        readyBtn.GetComponent<TweenScale>().enabled = true;

        GameObject playerObj = GameObject.FindWithTag("Player");

        // An empty throwable bag receives the Grenades entry; otherwise the first entry is reset
        // to 4.
        if (playerObj.GetComponent<PlayerAtts>().throwableBag.Count <= 0)
        {

            playerObj.GetComponent<PlayerAtts>().throwableBag.Add(Grenades);
        }
        else
        {
            playerObj.GetComponent<PlayerAtts>().throwableBag[0].haveCount = 4;
        }

        // Adds one to the second ammo slot, so ammoBag must hold at least two entries.
        playerObj.GetComponent<PlayerAtts>().ammoBag[1].haveCount++;
    }
}
