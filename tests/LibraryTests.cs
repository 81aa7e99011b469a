/*
 * Runs the material link, the example scripts and the service locator in an empty loaded scene,
 * and watches the objects they change. The constructor loads that scene before each test, so new
 * GameObjects have a scene to live in. Their updates then run through StandIn.Run and
 * StandIn.Frame.
 */
using System;
using DrateVik.SDFToolkit;
using DrateVik.SDFToolkit.Examples;
using ixleLin.Common;
using UnityEngine;
using Xunit;

/// <summary>
/// L1–L3: DrateVik.SDFToolkit's material link and example scripts, and ixleLin.Common's service
/// locator, in a loaded scene.
/// </summary>
public class LibraryTests : TestBase
{
    public LibraryTests()
    {
        StandIn.RegisterScene("library", () => { });
        StandIn.LoadScene("library");
    }

    [Fact]
    public void MaterialLinkCopiesTheSourceKeywordsUntilTheSourceIsReassignedAndWarnsWithoutOne()
    {
        var link = new GameObject("link").AddComponent<UIMaterialLink>();
        var target = new Material(Shader.Find("UI/Default"));
        // Without a source, the target comes back unchanged and one warning is logged.
        Assert.Same(target, link.GetModifiedMaterial(target));
        Assert.Equal("Warning: UIMaterialLink needs a material reference!", Assert.Single(StandIn.logs));

        var source = new Material(Shader.Find("UI/Default")) { shaderKeywords = new[] { "A", "B" } };
        link.SourceMaterial = source;
        // Keywords are taken when the source is assigned. Changing the source afterwards has no
        // effect until it is assigned again, here through null.
        Assert.Equal(new[] { "A", "B" }, link.GetModifiedMaterial(target).shaderKeywords);
        source.shaderKeywords = new[] { "C" };
        Assert.Equal(new[] { "A", "B" }, link.GetModifiedMaterial(target).shaderKeywords);
        link.SourceMaterial = null;
        link.SourceMaterial = source;
        Assert.Equal(new[] { "C" }, link.GetModifiedMaterial(target).shaderKeywords);
        // Still a single log: only the call without a source warned.
        Assert.Single(StandIn.logs);
    }

    [Fact]
    public void ExampleScriptsMoveTurnAndSwitchTheirObjects()
    {
        var camera = new GameObject("camera", typeof(Camera)) { tag = "MainCamera" };
        var distance = camera.AddComponent<CameraDistance>();
        distance.min = 2;
        distance.max = 10;
        distance.DistanceFactor = 0.5f;
        // z 6 lies halfway from min 2 to max 10, matching the 0.5 factor, and the camera looks
        // along -z.
        Assert.Equal(6f, camera.transform.position.z, 0.001f);
        Assert.Equal(-1f, camera.transform.forward.z, 0.001f);

        var cursor = new GameObject("cursor spot", typeof(CursorSpotlight));
        StandIn.SetMousePosition(new Vector3(1500, 810, 0));
        var moving = new GameObject("moving light").AddComponent<MovingLight>();
        moving.transform.localPosition = new Vector3(0, 3, 0);
        moving.amplitudes = new Vector3(2, 2, 0);
        moving.frequencies = new Vector3(0.5f, 0.5f, 0);
        moving.offsets = new Vector3(0.25f, 0, 0);
        var rotater = new GameObject("rotater").AddComponent<Rotater>();
        var ui = new GameObject("ui", typeof(ToggleUI));
        var panel = new GameObject("panel");
        panel.transform.SetParent(ui.transform);
        StandIn.Run(1f);
        // The mouse is 5 and 2.5 units right of and above the camera, on its near plane at z 6.3.
        Assert.True(Vector3.Distance(new Vector3(5, 2.5f, 6.3f).normalized, cursor.transform.forward) < 0.001f);
        // The expectation treats the 0.25 x offset as a quarter period of the 0.5 Hz wave. So x
        // follows 2·cos(πt) and y follows 3 + 2·sin(πt).
        double angle = Math.PI * Time.time;
        Assert.True(Vector3.Distance(new Vector3(2 * (float)Math.Cos(angle), 3 + 2 * (float)Math.Sin(angle), 0), moving.transform.position) < 0.01f);
        // One second of updates leaves the rotater at 90 degrees about y.
        Assert.Equal(90f, rotater.transform.eulerAngles.y, 0.01f);
        // Each H press toggles the ToggleUI's child panel, off and then back on.
        StandIn.PressKey(KeyCode.H);
        StandIn.Frame(1f / 60);
        Assert.False(panel.activeSelf);
        StandIn.PressKey(KeyCode.H);
        StandIn.Frame(1f / 60);
        Assert.True(panel.activeSelf);

        var spots = new GameObject("spots").AddComponent<SpotSwitch>();
        spots.spot1 = new GameObject("spot1");
        spots.spot2 = new GameObject("spot2");
        // SpotCount 0 turns both spots off, 0.5 turns on only the first, and 2 turns on both.
        spots.SpotCount = 0;
        Assert.False(spots.spot1.activeSelf || spots.spot2.activeSelf);
        spots.SpotCount = 0.5f;
        Assert.True(spots.spot1.activeSelf && !spots.spot2.activeSelf);
        spots.SpotCount = 2;
        Assert.True(spots.spot1.activeSelf && spots.spot2.activeSelf);

        var sun = new GameObject("sun").AddComponent<Sun>();
        sun.Angle = 45;
        Assert.Equal(45f, sun.transform.eulerAngles.x, 0.01f);
        Assert.Equal(330f, sun.transform.eulerAngles.y, 0.01f);
    }

    [Fact]
    public void ServiceLocatorHandsOutOneRegistryThatFindsServicesByType()
    {
        var dice = new System.Random(7);
        ServiceLocator.Instance.Register(dice);
        // Instance returns the same registry each time. Get finds a service by its type and gives
        // null for a type never registered.
        Assert.Same(ServiceLocator.Instance, ServiceLocator.Instance);
        Assert.Same(dice, ServiceLocator.Instance.Get<System.Random>());
        Assert.Null(ServiceLocator.Instance.Get<Uri>());
    }
}
