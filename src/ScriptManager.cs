/*
 * Runs one level of play. On Start it reads the saved 1-based level number and turns it into an
 * index into levels and spawnPoints. It activates that level, places the player and sets the kill
 * target, then after one second enables firing and sets player and enemy gun damage from the saved
 * mode. Every frame it refreshes the kill, grenade and missile texts. LevelComplete and
 * LevelFailed hide the play UI and show the result panel after two seconds, and a win may raise
 * the saved unlock count for the current mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using System.Collections;

public class ScriptManager : MonoBehaviour
{

    string[] Objectives;

    [HideInInspector]
    public float time;

    [HideInInspector]
    public bool startTimer;

    [HideInInspector]
    public bool levelcomplete;

    [HideInInspector]
    public bool levelfailed;

    public bool canFire;

    public GameObject[] levels;

    public GameObject[] spawnPoints;

    public GameObject player, levelFailedContainer, levelCompleteContainer, gameUIContainer, mobileRig, gunEnemy;

    public GameObject tutorialContainer;

    public Text killStreakText;
    public Text grenadeText;
    public Text missileText;

    public AudioClip levelResultSound;

    [HideInInspector]
    public int level, killCount, totalKillCount;
    private int bombCount;

    public ButtonHandler btnFire;


    // Use this for initialization
    void Awake()
    {
        ConsoliAds.Instance.HideBanner();
    }

    void Start()
    {
        canFire = false;
        // The saved value is 1-based, with 1 as the default. The decrement below makes it a
        // zero-based index, so saved level 3 selects levels[2] and spawnPoints[2].
        level = PlayerPrefs.GetInt("level", 1);
        print(level);
        StopBGSound();
        level--;
        // Firing stays off until WaitForActivateGun sets canFire one second later.
        btnFire.SetUpState();
        // player attribute setting from the player script ...
        bombCount = player.GetComponent<Player.PlayerAtts>().throwableBag[0].haveCount;
        levels[level].SetActive(true);
        SetLevelTasks();
        SetGunDamage();
        // Resets the time scale so the level runs at normal speed on load.
        Time.timeScale = 1;

    }

    // Update is called once per frame
    void Update()
    {
        SetKillStreakText();
        SetGrenadeCount();
        SetMissileCount();
    }

    void SetKillStreakText()
    {
        // Unity objects test false when unassigned, so each text is optional.
        if (killStreakText)
        {
            if (totalKillCount > 0)
            {
                killStreakText.text = killCount + " / " + totalKillCount;
            }
            else
            {
                // A total of zero means SetLevelTasks set no target for this index, so the whole
                // kill counter panel is hidden.
                killStreakText.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    void SetGrenadeCount()
    {
        // An empty throwable bag shows 0 instead of indexing slot 0.
        if (player.GetComponent<Player.PlayerAtts>().throwableBag.Count > 0)
        {
            bombCount = player.GetComponent<Player.PlayerAtts>().throwableBag[0].haveCount;
        }
        else {

            bombCount = 0;
        }
        if (grenadeText)
        {
            grenadeText.text = bombCount.ToString();
        }
    }

    void SetMissileCount()
    {
        if (missileText)
        {
            // Slot 1 of the ammo bag is the same slot that ammo pickups add to.
            missileText.text = player.GetComponent<Player.PlayerAtts>().ammoBag[1].haveCount.ToString();
        }
    }


    void SetLevelTasks()
    {
        // Only indices 0 to 9 set a target. Any other index leaves totalKillCount at 0, which
        // hides the kill counter.
        switch (level)
        {
            case 0:
                SetStartPosition(player);
                totalKillCount = 3;
                break;
            case 1:
                SetStartPosition(player);
                totalKillCount = 8;
                break;
            case 2:
                SetStartPosition(player);
                totalKillCount = 10;
                break;
            case 3:
                SetStartPosition(player);
                totalKillCount = 11;
                break;
            case 4:
                SetStartPosition(player);
                totalKillCount = 9;
                break;
            case 5:
                SetStartPosition(player);
                totalKillCount = 12;
                break;
            case 6:
                SetStartPosition(player);
                totalKillCount = 15;
                break;
            case 7:
                SetStartPosition(player);
                totalKillCount = 12;
                break;
            case 8:
                SetStartPosition(player);
                totalKillCount = 17;
                break;
            case 9:
                SetStartPosition(player);
                totalKillCount = 16;
                break;


        }
    }

    void SetStartPosition(GameObject main)
    {

        // Uses the same zero-based index as levels, so each level needs a spawn point at the
        // matching position.
        main.transform.position = spawnPoints[level].transform.position;
        main.transform.rotation = spawnPoints[level].transform.rotation;
    }

    void SetGunDamage()
    {
        StartCoroutine(WaitForActivateGun(1f));
    }

    IEnumerator WaitForActivateGun(float time)
    {
        // The one-second wait runs in scaled time, after Start has reset the time scale to 1.
        yield return new WaitForSeconds(time);
        canFire = true;
        SetGunDamageModeWise();
    }

    void SetGunDamageCalculation()
    {
        float temp = level;
        if (level > 6)
        {
            temp = 3.5f;
        }
        else if (level % 2 != 0)
        {
            temp = level - 1;
        }
        player.GetComponentInChildren<GunAtt>().damage -= ((temp - 1) * 2);

    }

    void SetGunDamageModeWise()
    {
        float playerDamage = 0, enemyDamage = 0;
        // The mode string defaults to "Easy" and is also the prefix of the unlock key in
        // UpdateLevel.
        string currentMode = PlayerPrefs.GetString("CurrentMode", "Easy");
        print(currentMode);
        // A mode other than the three listed leaves both damages at 0.
        switch (currentMode) {
            case "Easy":
                playerDamage = 30;
                enemyDamage = 1.2f;
                break;
            case "Medium":
                playerDamage = 22;
                enemyDamage = 2.2f;
                break;
            case "Hard":
                playerDamage = 17;
                enemyDamage = 3.2f;
                break;

        }

        // Assigns the damage outright, replacing whatever value the guns had.
        player.GetComponentInChildren<GunAtt>().damage = playerDamage;
        gunEnemy.GetComponentInChildren<GunAtt>().damage = enemyDamage;
    }

    void DeActivateOther(GameObject p)
    {
        p.SetActive(false);
    }

    IEnumerator WaitForLevelResultUI(float time, GameObject resultContainer)
    {
        // The play UI and touch controls are hidden at once, while the result panel waits for the
        // delay.
        gameUIContainer.SetActive(false);
        mobileRig.SetActive(false);
        tutorialContainer.SetActive(false);

        yield return new WaitForSeconds(time);
        resultContainer.SetActive(true);
        SetLevelResultSound();

        // Clears the held secondary-fire input so it does not stay pressed behind the result
        // panel.
        player.GetComponent<Player.SetupAndUserInput>().Fire2Press = false;
        GameObject.Find("Dot").SetActive(false);

        // The Find is repeated because the crosshair object may not exist in every scene.
        if (GameObject.Find("Crosshair2D"))
        {
            GameObject.Find("Crosshair2D").SetActive(false);
        }
    }

    void SetLevelResultSound()
    {
        AudioSource resultSound = GetComponent<AudioSource>();
        resultSound.clip = levelResultSound;
        resultSound.volume = 1f;
        resultSound.Play();
    }

    void StopBGSound()
    {
        if (GameObject.Find("SoundManager"))
        {
            GameObject.Find("SoundManager").GetComponent<AudioSource>().Stop();
        }
    }

    public void LevelComplete()
    {
        // The flag and the unlock update happen immediately, and only the panel waits two seconds.
        StartCoroutine(WaitForLevelResultUI(2f, levelCompleteContainer));
        print("level Complete");
        levelcomplete = true;
        UpdateLevel();
        ConsoliAds.Instance.ShowInterstitial(4);
    }


    public void LevelFailed()
    {
        StartCoroutine(WaitForLevelResultUI(2f, levelFailedContainer));

        levelfailed = true;
        print("level failed");
        ConsoliAds.Instance.ShowInterstitial(5);
    }

    void UpdateLevel()
    {
        print("win level " + level);
        string currentMode = PlayerPrefs.GetString("CurrentMode", "Easy");
        print(currentMode);
        int unlockedLevels = PlayerPrefs.GetInt(currentMode + "UnlockedLevels", 1);
        // level is zero-based, so level + 1 is the level just won. With 3 unlocked, winning level
        // 3 gives 3 >= 3 and stores 4, while replaying level 1 gives 1 >= 3 and changes nothing.
        if (level + 1 >= unlockedLevels)
        {

            // Adds one to the stored count, not to the played level number.
            PlayerPrefs.SetInt(currentMode + "UnlockedLevels", unlockedLevels + 1);
        }
        PlayerPrefs.Save();
    }

}
