/*
 * Checks the scenery scripts one at a time on small hand-built objects: the cut-scene camera
 * sequence, the pain fade, health and ammo pickups, moving props, the planner node and the truck.
 * Components are mostly added while their object is inactive and activated once their fields are
 * assigned, so their startup sees the wiring. Timed behaviour is checked by running whole frames
 * with Run and asserting at points just before and after each expected change.
 */
using Player;
using UnityEngine;
using Xunit;

/// <summary>The cut scene, the fade, pickups, moving props, the planner node and the truck.</summary>
public class SceneryTests : SceneTest
{
    [Fact]
    public void CutSceneShowsTheEnemiesThenThePlayerThenStartsTheGame()
    {
        // The inactive Prefabs parent keeps its Fade child inactive; the cut scene is expected to
        // clone it, since "Fade (Clone)" is looked up later.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        GameObject root = new GameObject("Cut scene");
        root.SetActive(false);
        CutScene cut = root.AddComponent<CutScene>();
        cut.enemyGenerator = new GameObject("Enemy generator");
        Level.Child(cut.enemyGenerator, "Focus");
        cut.enemyGenerator.SetActive(false);
        cut.player = new GameObject("Player");
        Level.Child(cut.player, "Focus");
        cut.fadeObj = Level.Child(prefabs, "Fade");
        cut.fadeObj.AddComponent<PainFade>();
        cut.cutSceneCam = new GameObject("Camera");
        SmoothFollow follow = cut.cutSceneCam.AddComponent<SmoothFollow>();
        cut.thingsToActive = new[] { new GameObject("Controls") };
        cut.thingsToActive[0].SetActive(false);
        cut.thingsToOff = new[] { new GameObject("Gameplay camera") };
        // The root is activated only after every field is set, so the cut scene starts with all of
        // its references in place.
        root.SetActive(true);

        Engine.Step(0.02f);
        Assert.False(cut.thingsToOff[0].activeSelf);
        // Cumulative times: at about 4.5 s the camera follows the enemy generator's Focus at angle
        // 180, distance 30 and height 10; at 8.5 s it follows the player's Focus at 0, 5 and 3; it
        // is off at 9.5 s and back on at 11.5 s.
        Run(4.5f);
        Assert.True(cut.enemyGenerator.activeSelf);
        Assert.Same(cut.enemyGenerator.transform.GetChild(0), follow.target);
        Assert.Equal((180f, 30f, 10f), (follow.angle, follow.distance, follow.height));
        Run(4);
        Assert.Same(cut.player.transform.GetChild(0), follow.target);
        Assert.Equal((0f, 5f, 3f), (follow.angle, follow.distance, follow.height));
        Run(1);
        Assert.False(follow.enabled);
        Run(2);
        Assert.True(follow.enabled);
        Run(3.2f);
        // By about 14.7 s the fade clone exists with a GUITexture; the controls turn on by 15.9 s,
        // and the cut-scene component is then destroyed, which Unity's bool conversion reports as
        // false.
        Assert.NotNull(GameObject.Find("Fade (Clone)").GetComponent<GUITexture>());
        Assert.False(cut.thingsToActive[0].activeSelf);
        Run(1.2f);
        Assert.True(cut.thingsToActive[0].activeSelf);
        Assert.False(cut);
    }

    static PainFade Fade()
    {
        // The fade is added while inactive and then activated, so its enable step runs with the
        // component already attached.
        GameObject fade = new GameObject("Fade");
        fade.SetActive(false);
        PainFade painFade = fade.AddComponent<PainFade>();
        fade.SetActive(true);
        return painFade;
    }

    [Fact]
    public void FadeGoesFromBlackToClearOnEachEnable()
    {
        PainFade fade = Fade();
        GUITexture screen = fade.GetComponent<GUITexture>();
        Texture2D texture = screen.texture;
        // The default texture is black; the alpha starts near 1 and is near 0.5 a second later, so
        // a full fade takes about two seconds, after which the object deactivates and its texture
        // is destroyed.
        Assert.Equal(Color.black, texture.GetPixel(0, 0));
        Engine.Step(0.02f);
        Assert.InRange(screen.color.a, 0.98f, 1);
        Run(1);
        Assert.InRange(screen.color.a, 0.48f, 0.5f);
        Run(1.1f);
        Assert.False(fade.gameObject.activeSelf);
        Assert.False(texture);

        // Re-enabling starts the fade again from opaque, and it ends the same way.
        fade.gameObject.SetActive(true);
        Engine.Step(0.02f);
        Assert.InRange(screen.color.a, 0.98f, 1);
        Run(2.1f);
        Assert.False(fade.gameObject.activeSelf);
    }

    [Fact]
    public void FadeWithAGivenTextureFadesAtItsAlphaAndRemovesTheObject()
    {
        PainFade fade = Fade();
        Texture2D texture = new Texture2D(1, 1);
        Color red = new Color(1, 0, 0, 0.5f);
        // FadeIn paints the given texture red at alpha 0.5 over one second; halfway through, the
        // alpha is about 0.25, which is half of the starting 0.5.
        fade.FadeIn(red, texture, 1);
        Assert.Equal(red, texture.GetPixel(0, 0));
        Run(0.5f);
        Assert.InRange(fade.GetComponent<GUITexture>().color.a, 0.23f, 0.26f);
        Run(0.6f);
        // When the fade ends the component is destroyed, while the texture passed in survives.
        Assert.False(fade);
        Assert.True(texture);
    }

    static (PickUpItem item, GameObject player) Pickup(string itemName, int amount)
    {
        // The player is tagged Player, has 60 health and two ammo bags, the second holding 1; the
        // pickup has the audio and renderer that picking up is expected to use.
        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Collider>();
        player.AddComponent<Health>().health = 60;
        player.AddComponent<PlayerAtts>().ammoBag.AddRange(new[] { new AmmoBag(), new AmmoBag { haveCount = 1 } });
        GameObject pickup = new GameObject("Pickup");
        pickup.AddComponent<AudioSource>();
        pickup.AddComponent<MeshRenderer>();
        PickUpItem item = pickup.AddComponent<PickUpItem>();
        item.itemName = itemName;
        item.IncAmount = amount;
        return (item, player);
    }

    [Fact]
    public void HealthPickupRestoresHealthUpTo100()
    {
        var (item, player) = Pickup("health", 50);
        item.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Assert.True(item.GetComponent<AudioSource>().isPlaying);
        Assert.False(item.GetComponent<MeshRenderer>().enabled);
        Run(0.5f);
        // Health rises gradually rather than at once: between 70 and 90 after 0.5 s, then capped
        // at 100 by 1.5 s even though 60 + 50 is 110. Ammo is untouched, and the item is gone by
        // about 5.1 s.
        Assert.InRange(player.GetComponent<Health>().health, 70, 90);
        Run(1);
        Assert.Equal(100, player.GetComponent<Health>().health);
        Assert.Equal(1, player.GetComponent<PlayerAtts>().ammoBag[1].haveCount);
        Run(3.6f);
        Assert.False(item);
    }

    [Fact]
    public void OtherPickupAddsMissilesOnceAndOnlyForThePlayer()
    {
        var (item, player) = Pickup("ammo", 3);
        GameObject enemy = new GameObject("Enemy");
        // An untagged enemy collider does nothing, so the renderer stays on.
        item.gameObject.SendMessage("OnTriggerEnter", enemy.AddComponent<Collider>());
        Assert.True(item.GetComponent<MeshRenderer>().enabled);

        // Two player triggers give 1 + 3 = 4, not 7, because the item only counts once; health
        // stays 60.
        item.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        item.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Assert.Equal(4, player.GetComponent<PlayerAtts>().ammoBag[1].haveCount);
        Assert.Equal(60, player.GetComponent<Health>().health);
    }

    [Fact]
    public void TrainShuttlesBetweenItsEndsWithStops()
    {
        TrainMovement train = new GameObject("Train").AddComponent<TrainMovement>();
        // Ends at x = 8 and x = 0: the train is near end 1 after 2.5 s, at the same point again
        // nine seconds later, then near end 2 three seconds after that.
        train.dest1 = At("End 1", 8, 0, 0).transform;
        train.dest2 = At("End 2", 0, 0, 0).transform;
        Run(2.5f);
        Vector3 stop = train.transform.position;
        Near(train.dest1.position, stop, 0.6f);
        Run(9);
        Near(stop, train.transform.position);
        Run(3);
        Near(train.dest2.position, train.transform.position, 0.6f);
    }

    [Fact]
    public void RotatorSpinsAboutItsZAxis()
    {
        RotatorMovement rotator = new GameObject("Rotator").AddComponent<RotatorMovement>();
        // At 90 degrees per second, after one second the local up turns to -x, a quarter turn
        // about z, while forward stays unchanged.
        rotator.speed = 90;
        Run(1);
        Near(new Vector3(-1, 0, 0), rotator.transform.rotation * Vector3.up, 0.05f);
        Near(Vector3.forward, rotator.transform.rotation * Vector3.forward);
    }

    [Fact]
    public void VehicleIsShownAfterItsDelay()
    {
        VehicleActivation activation = new GameObject("Entrance").AddComponent<VehicleActivation>();
        activation.Vehicle = new GameObject("Vehicle");
        activation.Vehicle.SetActive(false);
        // With time 3 the vehicle is still hidden at 2.9 s and shown by 3.1 s.
        activation.time = 3;
        Run(2.9f);
        Assert.False(activation.Vehicle.activeSelf);
        Run(0.2f);
        Assert.True(activation.Vehicle.activeSelf);
    }

    [Fact]
    public void NodeHoldsItsPlanStep()
    {
        Node parent = new Node("start");
        Actions.AIAction action = new Actions.AIAction();
        Node node = new Node("goal", 2, parent, action);
        // The node's text form carries only its key, and the constructor stores the cost, the
        // parent and the action unchanged.
        Assert.Equal("Key = goal", node.ToString());
        Assert.Equal((2f, parent, action), (node.cost, node.parent, node.upperAction));
    }

    [Fact]
    public void TruckMovementHoldsItsLevel()
    {
        TruckMovement truck = new GameObject("Truck").AddComponent<TruckMovement>();
        truck.level = new GameObject("Level");
        // Only checks that the truck and its level still exist after a second of frames.
        Run(1);
        Assert.True(truck && truck.level);
    }
}
