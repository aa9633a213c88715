/*
 * Builds level 1's scene in code and returns its ScriptManager. The scene holds a tagged player
 * with its bags and gun, and an inactive level with three enemies and a grenade whose effect and
 * sound start hidden. A manager holder's fields point at all of these and at the UI texts and
 * buttons. Child makes every nested object, parenting it first and then setting its active state.
 */
using ET;
using Player;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The engine's part of loading level 1's scene: the objects it would hold, with the fields the
/// inspector would set. The level holds three enemies around a grenade.
/// </summary>
public static class Level
{
    public static ScriptManager Build()
    {
        // The "Player" tag is what Health checks, so that this body's death fails the level
        // instead of counting as a kill.
        GameObject player = new GameObject("Player") { tag = "Player" };
        PlayerAtts atts = player.AddComponent<PlayerAtts>();
        atts.throwableBag.Add(new ThrowableBag { haveCount = 2 });
        atts.ammoBag.Add(new AmmoBag { haveCount = 30 });
        atts.ammoBag.Add(new AmmoBag { haveCount = 1 });
        player.AddComponent<Health>();
        player.AddComponent<SetupAndUserInput>();
        Child(player, "Gun").AddComponent<GunAtt>();
        new GameObject("Dot");

        GameObject level = new GameObject("Level 1");
        // The level goes inactive before anything is added to it, so the enemies' and the
        // grenade's scripts get no Awake or OnEnable here; they wake only when the level becomes
        // active.
        level.SetActive(false);
        float[] sides = { 1, -1.5f, 2 };
        foreach (float side in sides)
        {
            GameObject enemy = Child(level, "Enemy");
            // The level sits at the origin, so local and world positions agree: sides 1, -1.5 and
            // 2 give (1,0,0.5), (-1.5,0,-0.75) and (2,0,1).
            enemy.transform.position = new Vector3(side, 0, side / 2);
            enemy.AddComponent<Rigidbody>();
            enemy.AddComponent<Collider>();
            enemy.AddComponent<Health>();
            enemy.AddComponent<ApplyDamageScript>();
        }
        Explosion grenade = Child(level, "Grenade").AddComponent<Explosion>();
        grenade.explosionFx = Child(level, "Explosion effect", false);
        grenade.explosionFxSound = Child(level, "Explosion sound", false);

        GameObject holder = new GameObject("ScriptManager");
        // The holder stays inactive while the manager's fields are filled, so the manager's Awake
        // and OnEnable wait for SetActive(true) below and see every reference set.
        holder.SetActive(false);
        ScriptManager manager = holder.AddComponent<ScriptManager>();
        holder.AddComponent<AudioSource>();
        manager.player = player;
        manager.gunEnemy = new GameObject("Enemy gun");
        manager.gunEnemy.AddComponent<GunAtt>();
        manager.levels = new[] { level };
        manager.spawnPoints = new[] { new GameObject("Spawn point") };
        manager.spawnPoints[0].transform.position = new Vector3(0, 0, 10);
        manager.levelFailedContainer = Child(holder, "Level failed", false);
        manager.levelCompleteContainer = Child(holder, "Level complete", false);
        manager.gameUIContainer = Child(holder, "Game UI");
        manager.mobileRig = Child(holder, "Mobile rig");
        manager.tutorialContainer = Child(holder, "Tutorial");
        manager.killStreakText = Child(Child(manager.gameUIContainer, "Kills"), "Kill text").AddComponent<Text>();
        manager.grenadeText = Child(manager.gameUIContainer, "Grenades").AddComponent<Text>();
        manager.missileText = Child(manager.gameUIContainer, "Missiles").AddComponent<Text>();
        manager.btnFire = Child(manager.mobileRig, "Fire").AddComponent<ButtonHandler>();
        manager.levelResultSound = new AudioClip();
        // Activation wakes the manager and its active children; the two result panels were made
        // inactive and stay hidden.
        holder.SetActive(true);
        return manager;
    }

    /// <summary>
    /// A new object starts at the world origin, and the parent setter keeps that world position.
    /// Under an inactive parent such as Level 1, the child's scripts stay asleep even when active
    /// is true.
    /// </summary>
    public static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.SetActive(active);
        return child;
    }
}
