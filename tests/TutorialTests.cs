/*
 * Tests CreateTutorial on a fixture built anew for each test: a tagged player with two ammo bags,
 * the second holding 1, and an inactive tutorial root whose children are a start spot at x = 5, an
 * inactive level, and the tutorial UI with its touch image, description and Ready button. The root
 * is activated last, so the tutorial starts with every field set. Tests follow the timed prompts,
 * give out grenades, press Ready, and skip the tutorial once TutorialDone is stored.
 */
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>CreateTutorial and its Ready button.</summary>
public class TutorialTests : SceneTest
{
    readonly PlayerAtts atts;
    readonly CreateTutorial tutorial;

    public TutorialTests()
    {
        GameObject player = new GameObject("Player") { tag = "Player" };
        atts = player.AddComponent<PlayerAtts>();
        atts.ammoBag.Add(new AmmoBag());
        atts.ammoBag.Add(new AmmoBag { haveCount = 1 });

        GameObject root = new GameObject("Tutorial");
        root.SetActive(false);
        tutorial = root.AddComponent<CreateTutorial>();
        // Child order matters: the start spot is child 0, so GetChild(1) later refers to the
        // inactive "Level" object.
        At("Start spot", 5, 0, 0).transform.parent = root.transform;
        Level.Child(root, "Level", false);
        tutorial.tutorialUI = Level.Child(root, "Tutorial UI", false);
        tutorial.touchImage = Level.Child(tutorial.tutorialUI, "Touch");
        tutorial.description = Level.Child(tutorial.tutorialUI, "Description");
        tutorial.description.AddComponent<Text>();
        tutorial.readyBtn = Level.Child(tutorial.tutorialUI, "Ready", false);
        tutorial.readyBtn.AddComponent<TweenScale>().enabled = false;
        // The tutorial hands out a bag of three grenades.
        tutorial.Grenades = new ThrowableBag { haveCount = 3 };
        tutorial.tweenScaledObjects = new GameObject[0];
        root.SetActive(true);
    }

    string Description => tutorial.description.GetComponent<Text>().text;

    [Fact]
    public void FirstRunHighlightsEachControlThenReady()
    {
        // The player already holds one grenade, so it ends with 1 + 3 = 4, and missiles go from 1
        // to 2.
        atts.throwableBag.Add(new ThrowableBag { haveCount = 1 });
        tutorial.tweenScaledObjects = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            tutorial.tweenScaledObjects[i] = Level.Child(tutorial.tutorialUI, "Control " + i);
            tutorial.tweenScaledObjects[i].AddComponent<TweenScale>().enabled = false;
        }
        TweenScale first = tutorial.tweenScaledObjects[0].GetComponent<TweenScale>();
        TweenScale second = tutorial.tweenScaledObjects[1].GetComponent<TweenScale>();

        Engine.Step(0.02f);
        Near(new Vector3(5, 0, 0), atts.transform.position);
        Assert.True(tutorial.tutorialUI.activeSelf);
        Assert.False(tutorial.transform.GetChild(1).gameObject.activeSelf);

        // Cumulative times: at 6.52 s the touch image is hidden and the text blank; at 7.52 s the
        // first control tweens with its text; both are off by 14 s; the second control shows at 15
        // s; Ready appears and tweens by 21 s.
        Run(6.5f);
        Assert.False(tutorial.touchImage.activeSelf);
        Assert.Equal("", Description);
        Run(1);
        Assert.True(first.enabled);
        Assert.Equal("Press to couch the player.", Description);
        Run(6.5f);
        Assert.False(first.enabled || second.enabled);
        Assert.Equal("", Description);
        Run(1);
        Assert.True(second.enabled);
        Assert.Equal("Long Press to make projectile.", Description);
        Assert.False(tutorial.readyBtn.activeSelf);

        Run(6);
        Assert.False(second.enabled);
        Assert.True(tutorial.readyBtn.activeSelf && tutorial.readyBtn.GetComponent<TweenScale>().enabled);
        Assert.Equal(4, atts.throwableBag[0].haveCount);
        Assert.Equal(2, atts.ammoBag[1].haveCount);
    }

    [Fact]
    public void TutorialGrenadesGoIntoAnEmptyBag()
    {
        Run(6.1f);
        // With an empty bag the tutorial's own Grenades object is added, not a copy of it.
        Assert.Same(tutorial.Grenades, Assert.Single(atts.throwableBag));
    }

    [Fact]
    public void ReadyButtonClosesTheTutorialAndStartsTheFirstLevel()
    {
        TutorialFinished finished = tutorial.readyBtn.AddComponent<TutorialFinished>();
        finished.tutorialUI = tutorial.tutorialUI;
        finished.firstLevel = tutorial.transform.GetChild(1).gameObject;
        Engine.Step(0.02f);

        // PlayGame hides the tutorial UI, shows the first level and stores TutorialDone as 1.
        finished.PlayGame();
        Assert.False(tutorial.tutorialUI.activeSelf);
        Assert.True(finished.firstLevel.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialDone"));
    }

    [Fact]
    public void TutorialIsSkippedOnceDone()
    {
        // Once done, the player is still moved to the start spot, but the UI stays hidden, the
        // level is shown and no grenades are given.
        PlayerPrefs.SetInt("TutorialDone", 1);
        Run(6.1f);
        Near(new Vector3(5, 0, 0), atts.transform.position);
        Assert.False(tutorial.tutorialUI.activeSelf);
        Assert.True(tutorial.transform.GetChild(1).gameObject.activeSelf);
        Assert.Empty(atts.throwableBag);
    }
}
