/*
 * Drives level 1's ScriptManager through the test engine in 0.02-second frames and checks its
 * start, the damages for each stored mode, the HUD counters, and the win and loss endings. Started
 * builds the level and steps one frame, so the first-frame setup has run before any assertion.
 * ExplodeGrenade sends repeated collision messages to the scene's grenade, and the win tests rely
 * on it killing all three targets. Every test starts from SceneTest's reset, so stored mode, level
 * and unlock keys are absent unless a test sets them.
 */
using UnityEngine;
using Xunit;

/// <summary>ScriptManager on level 1's scene: start, HUD, and the end reached through deaths.</summary>
public class LevelTests : SceneTest
{
    /// <summary>
    /// Builds level 1 and runs exactly one frame, so the state set up on the first frame is in
    /// place before the caller asserts anything.
    /// </summary>
    static ScriptManager Started()
    {
        ScriptManager manager = Level.Build();
        Engine.Step(0.02f);
        return manager;
    }

    static void ExplodeGrenade()
    {
        GameObject grenade = GameObject.Find("Grenade");
        // Sends fifteen OnCollisionEnter messages to the object named "Grenade", each carrying a
        // Collision built from the grenade itself; the tests then expect all three kills to be
        // counted.
        for (int contact = 0; contact < 15; contact++)
            grenade.SendMessage("OnCollisionEnter", new Collision(grenade));
    }

    [Fact]
    public void StartPlacesThePlayerAndArmsTheGunsAfterASecond()
    {
        // A playing SoundManager source exists before the build, so the test can check that
        // starting the level stops it.
        new GameObject("SoundManager").AddComponent<AudioSource>().Play();
        ScriptManager manager = Level.Build();
        // The fire button is pressed before the first frame to show that starting the level
        // releases it.
        manager.btnFire.pressed = true;
        Engine.Step(0.02f);

        Assert.True(manager.levels[0].activeSelf);
        Near(new Vector3(0, 0, 10), manager.player.transform.position);
        Assert.Equal(3, manager.totalKillCount);
        Assert.False(GameObject.Find("SoundManager").GetComponent<AudioSource>().isPlaying);
        Assert.False(manager.btnFire.pressed);
        Assert.True(ConsoliAds.Instance.bannerHidden);
        Assert.False(manager.canFire);

        // Run(1.1f) is 55 frames, just past the one second after which the guns are expected to be
        // armed with the default damages of 30 for the player and 1.2 for the enemy.
        Run(1.1f);
        Assert.True(manager.canFire);
        Assert.Equal(30, manager.player.GetComponentInChildren<GunAtt>().damage);
        Assert.Equal(1.2f, manager.gunEnemy.GetComponent<GunAtt>().damage);
    }

    /// <summary>
    /// With no stored mode the damages are 30 and 1.2, as in the previous test; an unrecognised
    /// mode string is expected to leave both at zero.
    /// </summary>
    [Theory]
    [InlineData("Medium", 22, 2.2f)]
    [InlineData("Hard", 17, 3.2f)]
    [InlineData("Unknown", 0, 0)]
    public void StoredModeSetsTheDamages(string mode, float player, float enemy)
    {
        PlayerPrefs.SetString("CurrentMode", mode);
        ScriptManager manager = Started();
        Run(1.1f);
        Assert.Equal(player, manager.player.GetComponentInChildren<GunAtt>().damage);
        Assert.Equal(enemy, manager.gunEnemy.GetComponent<GunAtt>().damage);
    }

    [Fact]
    public void HudShowsKillsGrenadesAndMissiles()
    {
        ScriptManager manager = Started();
        Assert.Equal("0 / 3", manager.killStreakText.text);
        Assert.Equal("2", manager.grenadeText.text);
        Assert.Equal("1", manager.missileText.text);

        // Emptying the throwable bag and stepping one frame checks that the grenade text is
        // refreshed each frame, turning "2" into "0".
        manager.player.GetComponent<Player.PlayerAtts>().throwableBag.Clear();
        Engine.Step(0.02f);
        Assert.Equal("0", manager.grenadeText.text);
    }

    [Fact]
    public void LevelWithoutTargetHidesTheKillPanel()
    {
        // Stored level 11 with eleven level objects means the eleventh entry exists; that level is
        // expected to have no kill target, so the kill panel, which is the parent of the kill
        // text, is hidden.
        PlayerPrefs.SetInt("level", 11);
        ScriptManager manager = Level.Build();
        manager.levels = new GameObject[11];
        for (int i = 0; i < 11; i++)
            manager.levels[i] = new GameObject("Level " + (i + 1));
        Engine.Step(0.02f);
        Assert.Equal(0, manager.totalKillCount);
        Assert.False(manager.killStreakText.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void KillingTheTargetWinsTheLevelOnceAndUnlocksTheNext()
    {
        ScriptManager manager = Started();
        // Crosshair2D and a held Fire2Press are set up so the test can check that winning removes
        // the crosshair and releases the input.
        new GameObject("Crosshair2D");
        manager.player.GetComponent<Player.SetupAndUserInput>().Fire2Press = true;

        ExplodeGrenade();
        // One frame after the explosion the HUD reads 3 / 3, the gameplay UI is hidden and Easy
        // unlocks rise to 2, but the complete panel is not shown yet.
        Engine.Step(0.02f);
        Assert.Equal("3 / 3", manager.killStreakText.text);
        Assert.False(manager.gameUIContainer.activeSelf || manager.mobileRig.activeSelf || manager.tutorialContainer.activeSelf);
        Assert.False(manager.levelCompleteContainer.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("EasyUnlockedLevels"));

        // A further trigger after the win checks that the win is handled once: the kill count
        // stays 3, one interstitial is asked and unlocks stay at 2.
        GameObject.Find("Grenade").SendMessage("OnTriggerEnter", GameObject.Find("Enemy").GetComponent<Collider>());
        // Two seconds later the delayed complete panel is up and the result sound is playing.
        Run(2);
        Assert.Equal(3, manager.killCount);
        Assert.Equal(1, ConsoliAds.Instance.interstitialsAsked);
        Assert.Equal(2, PlayerPrefs.GetInt("EasyUnlockedLevels"));
        Assert.True(manager.levelCompleteContainer.activeSelf);
        Assert.False(manager.levelFailedContainer.activeSelf);
        AudioSource sound = manager.GetComponent<AudioSource>();
        Assert.True(sound.isPlaying && sound.clip == manager.levelResultSound);
        Assert.False(manager.player.GetComponent<Player.SetupAndUserInput>().Fire2Press);
        Assert.Null(GameObject.Find("Dot"));
        Assert.Null(GameObject.Find("Crosshair2D"));
    }

    [Fact]
    public void WinningAnEarlierLevelAgainUnlocksNothing()
    {
        // Hard mode with 3 already unlocked: winning level 1 must leave the Hard key at 3 and must
        // not touch the Easy key, which reads 0 when unset.
        PlayerPrefs.SetString("CurrentMode", "Hard");
        PlayerPrefs.SetInt("HardUnlockedLevels", 3);
        Started();
        ExplodeGrenade();
        Assert.Equal(3, PlayerPrefs.GetInt("HardUnlockedLevels"));
        Assert.Equal(0, PlayerPrefs.GetInt("EasyUnlockedLevels"));
    }

    [Fact]
    public void PlayersDeathLosesTheLevel()
    {
        ScriptManager manager = Started();
        // Damage of 100 is expected to kill the player; after 2.1 seconds the failed panel shows,
        // nothing is unlocked and one interstitial is asked.
        manager.player.GetComponent<Health>().ApplyDamage(100);
        Run(2.1f);
        Assert.True(manager.levelFailedContainer.activeSelf);
        Assert.False(manager.levelCompleteContainer.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("EasyUnlockedLevels"));
        Assert.Equal(1, ConsoliAds.Instance.interstitialsAsked);
    }
}
