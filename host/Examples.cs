/*
 * Runs small demonstrations of library components and prints one line per result. Each
 * demonstration first calls StandIn.Reset, and the first two also register and load an empty scene
 * before creating any objects. Run picks a demonstration by name and returns an exit code.
 */
using System;
using DrateVik.SDFToolkit;
using DrateVik.SDFToolkit.Examples;
using ixleLin.Common;
using UnityEngine;
using static System.FormattableString;

/// <summary>
/// One short example each for DrateVik.SDFToolkit and ixleLin.Common, run on the stand-in. Each
/// sets a library part up, runs it and prints one line per result.
/// </summary>
public static class Examples
{
    /// <summary>
    /// Runs "material-link" (L1), "scripts" (L2), "service-locator" (L3) or "all" (the three in
    /// turn); an unknown name prints the known ones and returns 1.
    /// </summary>
    public static int Run(string name)
    {
        // Names match exactly and case-sensitively. "all" runs the three in the order listed, and
        // any other name, null included, falls to default, prints the list and returns 1.
        switch (name)
        {
            case "material-link":
                MaterialLink();
                return 0;
            case "scripts":
                Scripts();
                return 0;
            case "service-locator":
                Locator();
                return 0;
            case "all":
                MaterialLink();
                Scripts();
                Locator();
                return 0;
            default:
                Console.WriteLine("Examples: material-link, scripts, service-locator, all");
                return 1;
        }
    }

    private static void MaterialLink()
    {
        StandIn.Reset();
        StandIn.RegisterScene("material-link", () => { });
        StandIn.LoadScene("material-link");
        var link = new GameObject("link").AddComponent<UIMaterialLink>();
        var target = new Material(Shader.Find("UI/Default"));
        // This first call is made before any source material is set, and the next line reports how
        // many entries StandIn.logs then holds.
        link.GetModifiedMaterial(target);
        Console.WriteLine($"UIMaterialLink: without a source, {StandIn.logs.Count} warning logged");
        var source = new Material(Shader.Find("UI/Default")) { shaderKeywords = new[] { "OUTLINE_ON", "SHADOW_ON" } };
        link.SourceMaterial = source;
        Console.WriteLine("UIMaterialLink: copied " + string.Join(" ", link.GetModifiedMaterial(target).shaderKeywords));
        // Only the source's keyword array changes here, not the SourceMaterial assignment, and the
        // line prints what GetModifiedMaterial returns after that.
        source.shaderKeywords = new[] { "GLOW_ON" };
        Console.WriteLine("UIMaterialLink: source changed to GLOW_ON, still " + string.Join(" ", link.GetModifiedMaterial(target).shaderKeywords));
        // Assigning the same material again would keep the cached keywords.
        link.SourceMaterial = null;
        link.SourceMaterial = source;
        Console.WriteLine("UIMaterialLink: source reassigned, now " + string.Join(" ", link.GetModifiedMaterial(target).shaderKeywords));
    }

    private static void Scripts()
    {
        StandIn.Reset();
        StandIn.RegisterScene("scripts", () => { });
        StandIn.LoadScene("scripts");
        var camera = new GameObject("camera", typeof(Camera)) { tag = "MainCamera" };
        var distance = camera.AddComponent<CameraDistance>();
        distance.min = 2;
        distance.max = 10;
        distance.lookAt = Vector3.zero;
        // DistanceFactor is assigned after min, max and lookAt, and the printed position and
        // facing are read straight after this assignment.
        distance.DistanceFactor = 0.5f;
        Console.WriteLine($"CameraDistance: factor 0.5 moved the camera to {camera.transform.position}, facing {camera.transform.forward}");

        var cursor = new GameObject("cursor spot", typeof(Light), typeof(CursorSpotlight));
        // The mouse position is set before StandIn.Run(1f), so it is already in place for the
        // whole second that Run advances.
        StandIn.SetMousePosition(new Vector3(1500, 810, 0));
        var moving = new GameObject("moving light", typeof(Light)).AddComponent<MovingLight>();
        moving.transform.localPosition = new Vector3(0, 3, 0);
        moving.amplitudes = new Vector3(2, 2, 0);
        moving.frequencies = new Vector3(0.5f, 0.5f, 0);
        moving.offsets = new Vector3(0.25f, 0, 0);
        var rotater = new GameObject("rotater").AddComponent<Rotater>();
        rotater.degreesPerSecond = 90;
        var ui = new GameObject("ui", typeof(ToggleUI));
        var panel = new GameObject("panel");
        panel.transform.SetParent(ui.transform);
        // The three lines that follow are all read after this single Run call. Invariant formats
        // their numbers with a dot whatever the current culture.
        StandIn.Run(1f);
        Console.WriteLine($"CursorSpotlight: with the mouse at (1500, 810) the spot faces {cursor.transform.forward}");
        Console.WriteLine(Invariant($"MovingLight: circling (0, 3, 0), at {Time.time:0.0} s it is at {moving.transform.position}"));
        Console.WriteLine(Invariant($"Rotater: turned {rotater.transform.eulerAngles.y:0.0} degrees in 1 s"));
        // Each key press is followed by one 1/60 s frame. hidden is read before the second press,
        // so the line reports the panel's state after each press.
        StandIn.PressKey(KeyCode.H);
        StandIn.Frame(1f / 60);
        bool hidden = !panel.activeSelf;
        StandIn.PressKey(KeyCode.H);
        StandIn.Frame(1f / 60);
        Console.WriteLine($"ToggleUI: H hid the panel: {hidden}, H again showed it: {panel.activeSelf}");

        var spots = new GameObject("spots").AddComponent<SpotSwitch>();
        spots.spot1 = new GameObject("spot1", typeof(Light));
        spots.spot2 = new GameObject("spot2", typeof(Light));
        // The counts 0, 0.5 and 2 are set in turn on the same SpotSwitch, and each line shows both
        // spots' activeSelf right after the assignment.
        foreach (float count in new[] { 0f, 0.5f, 2f })
        {
            spots.SpotCount = count;
            Console.WriteLine(Invariant($"SpotSwitch: count {count:0.0} turns spot1 {spots.spot1.activeSelf}, spot2 {spots.spot2.activeSelf}"));
        }
        var sun = new GameObject("sun", typeof(Light)).AddComponent<Sun>();
        sun.Angle = 45;
        Console.WriteLine($"Sun: angle 45 gives the rotation {sun.transform.eulerAngles}");
    }

    private static void Locator()
    {
        StandIn.Reset();
        var registry = ServiceLocator.Instance;
        var dice = new System.Random(7);
        registry.Register(dice);
        // Both lines compare references: the first checks that Instance returns one object on each
        // read, the second that Get<System.Random> returns the very instance that was registered.
        Console.WriteLine($"ServiceLocator: Instance gives the same registry each time: {ReferenceEquals(registry, ServiceLocator.Instance)}");
        Console.WriteLine($"ServiceLocator: Get<Random> finds the registered service: {ReferenceEquals(ServiceLocator.Instance.Get<System.Random>(), dice)}");
    }
}
