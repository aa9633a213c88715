/*
 * Gives every test class a fresh scene, empty PlayerPrefs and a new ads singleton, because xUnit
 * builds a new instance per test and so runs the constructor first. Parallel runs are disabled
 * since all of these are shared static state.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty scene, with no stored preferences and no ads asked.</summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        ConsoliAds.Instance = new ConsoliAds();
    }

    /// <summary>
    /// Turns seconds into 0.02-second frames, rounding; for example 1.1 s gives 55 frames and 6.5 s
    /// gives 325.
    /// </summary>
    protected static void Run(float seconds) => Engine.Step(0.02f, (int)Math.Round(seconds / 0.02f));

    protected static GameObject At(string name, float x, float y, float z)
    {
        GameObject obj = new GameObject(name);
        obj.transform.position = new Vector3(x, y, z);
        return obj;
    }

    protected static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) =>
        Assert.True(Vector3.Distance(expected, actual) < within, $"{actual.x}, {actual.y}, {actual.z}");
}
