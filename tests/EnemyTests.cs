/*
 * Builds small scenes by hand and checks, as time runs, what the enemy scripts do. The cases are a
 * walker's delayed run to its shooting point and a truck rider's ride, jump and walk. Others cover
 * grenade and rocket throws paced by the attack animation, the grenade's explosion after repeated
 * contacts, and a helicopter's drop. Helpers give each enemy or body only the components its
 * scripts read, and set fields before the scripts wake where that matters. At, Run and Near come
 * from SceneTest.
 */
using ET;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>Enemies: their moves, their grenades and rockets, the grenade's explosion, the helicopter.</summary>
public class EnemyTests : SceneTest
{
    // An enemy as the scene holds it; a zero timeForChange marks a truck rider.
    static GameObject Enemy(float timeForChange, GameObject shootingPoint)
    {
        // The enemy stays inactive while its components are added and set. Each script's Awake and
        // OnEnable therefore run at SetActive(true), after timeForChange and shootingPoint hold
        // their values. On an active object, AddComponent would wake each script at once, before
        // its fields are set.
        GameObject enemy = new GameObject("Enemy");
        enemy.SetActive(false);
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<Animator>();
        enemy.AddComponent<EnemyShooting>();
        enemy.AddComponent<ChangeShootingPoint>().timeForChange = timeForChange;
        enemy.AddComponent<ArmedEnemyShootingPoint>().shootingPoint = shootingPoint.transform;
        enemy.SetActive(true);
        return enemy;
    }

    /// <summary>
    /// Arrival means being within 0.6 units of the point, with the run flag off, the shoot flag on
    /// and ArmedEnemyShootingPoint enabled again.
    /// </summary>
    static void ArrivedAndAiming(GameObject enemy, GameObject point)
    {
        Assert.True(Vector3.Distance(enemy.transform.position, point.transform.position) < 0.6f);
        Assert.False(enemy.GetComponent<Animator>().GetBool("run"));
        Assert.True(enemy.GetComponent<Animator>().GetBool("shoot"));
        Assert.True(enemy.GetComponent<ArmedEnemyShootingPoint>().enabled);
    }

    [Fact]
    public void WalkerRunsToItsShootingPointAfterItsWait()
    {
        // At speed 1, the 5 units to the point take long enough that the middle check catches the
        // walker running with ArmedEnemyShootingPoint switched off.
        GameObject point = At("Point", 5, 0, 0);
        GameObject walker = Enemy(3, point);
        walker.GetComponent<NavMeshAgent>().speed = 1;

        Run(0.9f);
        Near(Vector3.zero, walker.transform.position);
        Run(4.4f);
        Assert.True(walker.GetComponent<Animator>().GetBool("run"));
        Assert.False(walker.GetComponent<ArmedEnemyShootingPoint>().enabled);
        Run(4.7f);
        ArrivedAndAiming(walker, point);
    }

    [Fact]
    public void TruckRiderJumpsOffShootsAndWalksWhileTheTruckDrivesBack()
    {
        GameObject truck = new GameObject("Truck");
        Transform seat = Level.Child(truck, "Seat").transform;
        new GameObject("Starting");
        At("Stopper", 0, 0, 4).tag = "TruckStopper";
        GameObject point = At("Point", 3, 0, 4);
        GameObject rider = Enemy(0, point);

        // The rider first sits on the seat with EnemyShooting off, then fires from the truck. Next
        // it leaves the seat within 3.1 units of the stopper with the jump flag set, while the
        // truck waits there.
        Run(2);
        Assert.Same(seat, rider.transform.parent);
        Assert.False(rider.GetComponent<EnemyShooting>().enabled);
        Run(2);
        Assert.True(rider.GetComponent<EnemyShooting>().enabled);
        Run(3.5f);
        Assert.Null(rider.transform.parent);
        Near(new Vector3(0, 0, 4), rider.transform.position, 3.1f);
        Assert.True(rider.GetComponent<Animator>().GetBool("jump"));
        Near(new Vector3(0, 0, 4), truck.transform.position, 0.6f);

        // By the end the rider has reached its point and the truck is back near the origin; two
        // more runs leave the truck where it was.
        Run(12);
        ArrivedAndAiming(rider, point);
        Vector3 back = truck.transform.position;
        Near(Vector3.zero, back, 0.6f);
        Run(2);
        Near(back, truck.transform.position);
    }

    // A thrower at the origin with its target along x; the weapon waits inside a gun, facing z.
    static ThrowGrenade Thrower(string animName, float targetDistance)
    {
        // The weapon is an inactive child of the gun. The fire sound is another child, and the
        // rocket test finds a copy of it named "Fire sound (Clone)".
        GameObject gun = new GameObject("Gun");
        gun.AddComponent<GunAtt>().sounds.fireSounds = new[] { Level.Child(gun, "Fire sound") };
        GameObject weapon = Level.Child(gun, "Weapon", false);
        weapon.AddComponent<Rigidbody>();
        weapon.AddComponent<Projectile>();

        GameObject enemy = new GameObject("Thrower");
        enemy.AddComponent<Animator>();
        enemy.AddComponent<Health>();
        // ThrowGrenade wakes as soon as it is added, before its fields are set; the single Step
        // below runs its Start with them all filled.
        ThrowGrenade thrower = enemy.AddComponent<ThrowGrenade>();
        thrower.animName = animName;
        thrower.target = At("Target", targetDistance, 0, 0).transform;
        thrower.target.gameObject.AddComponent<Health>();
        thrower.spawnPoint = Level.Child(enemy, "Hand").transform;
        thrower.weapon = weapon;
        thrower.bombIndicator = Level.Child(enemy, "Bomb indicator", false);
        thrower.missileIndicator = Level.Child(enemy, "Missile indicator", false);
        Engine.Step(0.02f);
        return thrower;
    }

    // One pass through the attack animation, as its controller would play it.
    static void AttackCycle(ThrowGrenade thrower, string attackState)
    {
        // The Animator here has no controller, so the test plays the states itself: one frame
        // crouched, then the attack state for two frames.
        thrower.GetComponent<Animator>().Play("idle_crouch");
        Engine.Step(0.02f);
        thrower.GetComponent<Animator>().Play(attackState);
        Engine.Step(0.02f, 2);
    }

    [Fact]
    public void GrenadeIsThrownOncePerCycleAtTheSpeedForItsDistance()
    {
        ThrowGrenade thrower = Thrower("throw", 8);
        Assert.True(thrower.GetComponent<Animator>().GetBool("throw"));
        AttackCycle(thrower, "throw_grenade");
        Assert.True(thrower.bombIndicator.activeSelf);

        Run(1.7f);
        GameObject grenade = GameObject.FindWithTag("EnemyMissile");
        // For a target 8 units off along x, the grenade leaves at 5 units a second along x, and
        // the bomb indicator is already off.
        Near(new Vector3(5, 0, 0), grenade.GetComponent<Rigidbody>().velocity);
        Assert.False(thrower.bombIndicator.activeSelf);
        Run(1);
        Assert.False(thrower.bombIndicator.activeSelf);
        Run(2);
        // Assert.False on the grenade uses Object's bool conversion, which turns false once the
        // object is destroyed.
        Assert.False(grenade);
    }

    [Fact]
    public void RocketIsFiredWithItsSoundAtTheSpeedForItsDistance()
    {
        ThrowGrenade thrower = Thrower("rocket", 15);
        AttackCycle(thrower, "launch_rocket");
        Assert.True(thrower.missileIndicator.activeSelf);

        Run(2.2f);
        // The rocket moves at 7.5 along z, the weapon's facing, even though the 15-unit target
        // lies on x.
        Near(new Vector3(0, 0, 7.5f), GameObject.FindWithTag("EnemyMissile").GetComponent<Rigidbody>().velocity);
        Assert.NotNull(GameObject.Find("Fire sound (Clone)"));
        Assert.False(thrower.missileIndicator.activeSelf);
    }

    [Fact]
    public void NoThrowOnceTheTargetIsDead()
    {
        ThrowGrenade thrower = Thrower("throw", 8);
        // 100 damage takes the target's 100 health to 0, which counts as death, so no throw flag
        // is set and the indicator stays hidden.
        thrower.target.GetComponent<Health>().ApplyDamage(100);
        AttackCycle(thrower, "throw_grenade");
        Assert.False(thrower.GetComponent<Animator>().GetBool("throw"));
        Assert.False(thrower.bombIndicator.activeSelf);
    }

    static Rigidbody Body(string name, float x, float health, bool takesDamage)
    {
        // With takesDamage false, ApplyDamageScript is left out, so the body can be pushed but its
        // health never drops.
        GameObject body = At(name, x, 0, 0);
        body.AddComponent<Collider>();
        body.AddComponent<Health>().health = health;
        if (takesDamage)
            body.AddComponent<ApplyDamageScript>();
        return body.AddComponent<Rigidbody>();
    }

    [Fact]
    public void GrenadeExplodesOnTheFifteenthContact()
    {
        Explosion explosion = new GameObject("Grenade").AddComponent<Explosion>();
        explosion.explosionFx = new GameObject("Effect");
        explosion.explosionFxSound = new GameObject("Sound");
        Rigidbody near = Body("Near", 1, 100, true);
        Rigidbody tough = Body("Tough", -2, 150, true);
        Rigidbody pushed = Body("Pushed", 0.5f, 100, false);
        Rigidbody far = Body("Far", 5, 100, true);

        // Seven rounds of one collision and one trigger make 14 contacts without harm, so both
        // kinds of message count toward the explosion.
        for (int contact = 0; contact < 7; contact++)
        {
            explosion.gameObject.SendMessage("OnCollisionEnter", new Collision(near.gameObject));
            explosion.gameObject.SendMessage("OnTriggerEnter", near.GetComponent<Collider>());
        }
        Assert.Equal(100, near.GetComponent<Health>().health);

        // The 15th contact explodes the grenade: Near at 1 dies and Tough at -2 drops from 150 to
        // 50. Pushed moves along +x with full health, Far at 5 is untouched, and the effect and
        // sound are copied.
        explosion.gameObject.SendMessage("OnTriggerEnter", near.GetComponent<Collider>());
        Assert.True(near.GetComponent<Health>().die);
        Assert.Equal(50, tough.GetComponent<Health>().health);
        Assert.False(tough.GetComponent<Health>().die);
        // A 16th contact after the explosion does no further damage.
        explosion.gameObject.SendMessage("OnCollisionEnter", new Collision(near.gameObject));
        Assert.Equal(50, tough.GetComponent<Health>().health);
        Assert.Equal(100, pushed.GetComponent<Health>().health);
        Assert.True(pushed.velocity.x > 0 && near.velocity.x > 0 && tough.velocity.x < 0);
        Assert.Equal(100, far.GetComponent<Health>().health);
        Assert.Equal(Vector3.zero, far.velocity);
        Assert.NotNull(GameObject.Find("Effect (Clone)"));
        Assert.NotNull(GameObject.Find("Sound (Clone)"));
    }

    [Fact]
    public void HelicopterDropsAUnitAndLeaves()
    {
        HelicopterEntrance entrance = new GameObject("Entrance").AddComponent<HelicopterEntrance>();
        entrance.helicopter = new GameObject("Helicopter");
        entrance.helicopter.SetActive(false);
        entrance.start = At("Start", 0, 10, -30).transform;
        entrance.destination = At("Destination", 0, 10, 0).transform;
        entrance.spawnPoint = At("Drop", 0, 5, 0).transform;
        entrance.rope = new GameObject("Rope");
        entrance.rope.SetActive(false);
        entrance.objToGenerate = new GameObject("Unit");
        entrance.objToGenerate.AddComponent<Animator>();
        entrance.objToGenerate.AddComponent<NavMeshAgent>();
        entrance.objToGenerate.SetActive(false);

        // The helicopter is still hidden after Run(24.9), then is shown 0.6 later, within 4 units
        // of its start at z -30.
        Run(24.9f);
        Assert.False(entrance.helicopter.activeSelf);
        Run(0.6f);
        Assert.True(entrance.helicopter.activeSelf);
        Assert.True(entrance.helicopter.transform.position.z < -26);

        Run(5);
        // The dropped unit's copy is at the drop point, with the rope shown, its rope flag set and
        // its agent enabled.
        GameObject unit = GameObject.Find("Unit (Clone)");
        Near(new Vector3(0, 5, 0), unit.transform.position);
        Assert.True(entrance.rope.activeSelf && unit.GetComponent<Animator>().GetBool("rope"));
        Assert.True(unit.GetComponent<NavMeshAgent>().enabled);

        // Later the unit's agent is off and the rope hangs from the helicopter. At the end the
        // entrance script itself is destroyed and the helicopter is back at its start.
        Run(2);
        Assert.False(unit.GetComponent<NavMeshAgent>().enabled);
        Assert.Same(entrance.helicopter.transform, entrance.rope.transform.parent);
        Run(6);
        Assert.False(entrance);
        Near(new Vector3(0, 10, -30), entrance.helicopter.transform.position);
    }
}
