/*
 * Checks, against the example's scene built in this process, behaviour that no typed command
 * reaches: the analytics output, a tab page event, and the world maker starting without the car.
 * The static field builds one shared scene on first use and runs one frame before the tests touch
 * it. The first and last tests capture console output by swapping Console.Out and restoring it
 * before asserting.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The example's own scene, built in this process, for what no typed command reaches.
public class SceneTests {
    /// <summary>
    /// One scene for the class, built when the class is first used and shared by every test that
    /// reads Scene.
    /// </summary>
    static readonly GameObject Scene = Build();

    static GameObject Build() {
        // Points PLAYERPREFS_FILE at a fresh temp file before the scene is built.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
        var scene = NewScene();
        scene.SetActive(true);
        // A single 1/60 s frame, so the scene's start-up code has run before any test looks at it.
        UnityEngine.Application.RunFrame(1 / 60f);
        return scene;
    }

    /// <summary>
    /// Reflection reaches the non-public static Program.BuildScene in the Example assembly; each
    /// call returns a new, still inactive scene root.
    /// </summary>
    static GameObject NewScene() =>
        (GameObject)Assembly.Load("Example").GetType("Program").GetMethod("BuildScene", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

    [Fact]
    public void FinishRaceSendsItsParametersAndCarPurchasedReachesBothServices() {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        Analytic.FinishRace(12345);
        Analytic.CarPurchased(3);
        Console.SetOut(console);
        Assert.Contains("FB event Finish_World_1_12 score=12345 engine=1 nitro=1 config=0", output.ToString());
        Assert.Contains("GameAnalytics design Purchase:Car3", output.ToString());
        Assert.Contains("FB event CarPurchased_3", output.ToString());
    }

    [Fact]
    public void PageChangeReachesOnPageSelected() {
        int selected = -1;
        // The settings tab is the second page, so the handler should receive index 1.
        Scene.transform.Find("UI/Tabs").GetComponent<TabbedControlUI>().OnPageSelected += page => selected = page;
        Scene.transform.Find("UI/Tabs/SettingsTab").GetComponent<Button>().OnPointerClick();
        Assert.Equal(1, selected);
    }

    [Fact]
    public void WorldMakerStartsBeforeTheCarIsThere() {
        // Clears the current player and hides the car before the first frame, so the world maker
        // starts with nothing to follow.
        PlayerProxy.Instance.CurrentPlayer.Value = null;
        var scene = NewScene();
        scene.transform.Find("Car").gameObject.SetActive(false);
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        scene.SetActive(true);
        UnityEngine.Application.RunFrame(1 / 60f);
        Console.SetOut(console);
        scene.SetActive(false);
        // Any exception text printed during that frame fails the test.
        Assert.DoesNotContain("Exception", output.ToString());
    }
}
