using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's typed commands: key, hold, click, set, hover, unhover, aim, wait, show, quit.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Each held key with the game time at which it is let go.
    /// </summary>
    private static readonly System.Collections.Generic.List<(KeyCode key, float time)> releases = new System.Collections.Generic.List<(KeyCode, float)>();

    /// <summary>
    /// Runs one frame, first letting go of held keys whose time is up.
    /// </summary>
    public static void Frame()
    {
        // ToList copies the due entries so they can be removed from the list while looping.
        foreach (var release in releases.Where(r => r.time <= Time.time).ToList())
        {
            StandIn.ReleaseKey(release.key);
            releases.Remove(release);
        }
        // Keys are let go before the frame runs, so a key held for 1 s is up in the first frame at
        // or after that time.
        StandIn.Frame(GameHost.FrameTime);
    }

    /// <summary>
    /// Runs one command line and says what it did. Returns the game time the command takes
    /// before the next one; a held key is let go later on its own.
    /// </summary>
    public static float Execute(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with "#" are not echoed and take no time.
        if (words.Length == 0 || words[0].StartsWith("#")) return 0;
        Console.WriteLine("> " + line.Trim());
        try
        {
            switch (words[0])
            {
                case "key":
                    StandIn.PressKey(Key(words[1]));
                    return 2 * GameHost.FrameTime;
                case "hold":
                    StandIn.HoldKey(Key(words[1]));
                    // Example: "hold D 1.5" at time 10 lets go of D at 11.5. Only one frame is
                    // returned, so later commands run while the key is still down.
                    releases.Add((Key(words[1]), Time.time + Number(words[2])));
                    return GameHost.FrameTime;
                case "click":
                    // A third word picks the Nth reachable button, counted from 1.
                    Console.WriteLine(words.Length > 2 ? Click(words[1], int.Parse(words[2])) : Click(words[1]));
                    return GameHost.FrameTime;
                case "set":
                    Console.WriteLine(SetValue(words[1], words[2]));
                    return GameHost.FrameTime;
                case "hover":
                case "unhover":
                    var target = StandIn.Find(words[1]);
                    string result = target == null ? "no object " + words[1]
                        : words[0] == "hover" ? StandInPointer.Enter(target) : StandInPointer.Exit(target);
                    // Enter and Exit give null on success, and then the command itself is printed.
                    Console.WriteLine(result ?? words[0] + " " + words[1]);
                    return GameHost.FrameTime;
                case "aim":
                    var world = new Vector3(Number(words[1]), Number(words[2]), 0);
                    // Takes world coordinates at z 0 and turns them into screen pixels through
                    // Camera.main.
                    StandIn.SetMousePosition(Camera.main.WorldToScreenPoint(world));
                    return GameHost.FrameTime;
                case "wait":
                    return Number(words[1]);
                case "show":
                    Console.Write(Show());
                    return 0;
                case "quit":
                    StandIn.quitRequested = true;
                    return 0;
                default:
                    Console.WriteLine("unknown command " + words[0]);
                    return 0;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Console.WriteLine("bad command: " + e.Message);
            return 0;
        }
    }

    /// <summary>
    /// Ignores case, so "space" works the same as "Space".
    /// </summary>
    private static KeyCode Key(string name) { return Enum.Parse<KeyCode>(name, true); }

    /// <summary>
    /// Invariant culture, so "0.5" always parses with a dot, whatever the system locale.
    /// </summary>
    private static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Clicks the active Button of that name ("page/button" picks one under that parent); where
    /// several share a name, the one a click reaches.
    /// </summary>
    public static string Click(string name)
    {
        var candidates = Named(name).Where(go => go.GetComponent<Button>() != null).ToList();
        if (candidates.Count == 0) return "no button " + name;
        string refused = null;
        // The stable sort tries active objects first and keeps the search order among equals.
        foreach (var go in candidates.OrderBy(go => go.activeInHierarchy ? 0 : 1))
        {
            string why = StandInPointer.Click(go);
            if (why == null) return "clicked " + name;
            // Keeps the first refusal, which comes from an active object whenever there is one.
            refused ??= $"cannot click {name}: {why}";
        }
        return refused;
    }

    /// <summary>
    /// Clicks the Nth (from 1) of the Buttons of that name that a click can reach.
    /// </summary>
    public static string Click(string name, int nth)
    {
        // Only objects a click can reach are counted, so hidden namesakes do not shift the index.
        var reachable = Named(name).Where(go => StandInPointer.WhyNot(go) == null).ToList();
        if (nth < 1 || nth > reachable.Count) return $"no button {name} {nth}: {reachable.Count} can be clicked";
        StandInPointer.Click(reachable[nth - 1]);
        return $"clicked {name} {nth}";
    }

    private static string SetValue(string name, string value)
    {
        // Only the first object of that name is changed.
        var go = Named(name).FirstOrDefault();
        if (go == null) return "no object " + name;
        // Slider takes an invariant float, Toggle takes "true" or "false" in any case, and
        // Dropdown takes an option index.
        if (go.TryGetComponent<Slider>(out var slider)) slider.value = Number(value);
        else if (go.TryGetComponent<Toggle>(out var toggle)) toggle.isOn = bool.Parse(value);
        else if (go.TryGetComponent<TMP_Dropdown>(out var dropdown)) dropdown.value = int.Parse(value);
        else return name + " is no slider, toggle or dropdown";
        return $"set {name} {value}";
    }

    /// <summary>
    /// Live objects named by the last part of the path whose parents match the earlier parts.
    /// </summary>
    private static System.Collections.Generic.IEnumerable<GameObject> Named(string path)
    {
        // For "a/b/c", b must be an ancestor of the object named c, and a an ancestor of b. They
        // do not have to be direct parents.
        var parts = path.Split('/');
        return StandIn.AllObjects().Where(go =>
        {
            if (go.name != parts[parts.Length - 1]) return false;
            var t = go.transform.parent;
            for (int i = parts.Length - 2; i >= 0; i--)
            {
                while (t != null && t.gameObject.name != parts[i]) t = t.parent;
                if (t == null) return false;
                // The next part is looked for above this match, so the parts must be in top-down
                // order.
                t = t.parent;
            }
            return true;
        });
    }

    /// <summary>
    /// One block: game state, scenes, open pages and their texts, the player, the HUD, and the
    /// world: the picture on display, the home skin, machines, guns lying, NPC stages and places,
    /// elevators and the execution shown.
    /// </summary>
    private static string Show()
    {
        var s = new StringBuilder();
        s.AppendLine($"state: {GameState.current} (previous {GameState.previous})");
        var scenes = Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name);
        s.AppendLine($"scenes: {string.Join(", ", scenes)} (active {SceneManager.GetActiveScene().name})");
        // A page counts as open when its alpha is above 0. Without a GameUI, no page is open.
        var open = GameUI.Instance == null ? new UIPage[0] : GameUI.Instance.pages.Where(p => p.canvasGroup.alpha > 0).ToArray();
        s.AppendLine("open pages: " + string.Join(", ", open.Select(p => p.name)));
        foreach (var page in open)
        {
            var texts = page.GetComponentsInChildren<TMP_Text>().Where(t => !string.IsNullOrEmpty(t.text)).Select(t => $"{t.name}=\"{t.text}\"");
            if (texts.Any()) s.AppendLine($"  {page.name}: {string.Join(" ", texts)}");
        }
        var player = Engine.player;
        if (player != null)
        {
            var weapon = player.currentWeapon;
            string gun = weapon == null ? "none" : $"{weapon.so.name} {weapon.bulletInfo.clip}/{weapon.bulletInfo.reserve}";
            var p = player.transform.position;
            // Invariant formatting, so decimals always print with a dot.
            s.AppendLine(FormattableString.Invariant(
                $"player: {player.playerType} hp {player.HP}/{player.MaxHp} energy {player.Energy:0.00} body fluid {Build.Get(player, "bodyFluid"):0.00} medicine {player.inventory.medicineCount} weapon {gun} position ({p.x:0.00}, {p.y:0.00}) facing {player.faceDir} flags {player.actionFlag} flashlight {(FlashlightOn() ? "on" : "off")}"));
        }
        if (player != null && Build.Get(player, "ui") is PlayerUI ui) s.Append(Hud(ui, open));
        // Each object gives at most one entry, tested in this order: machine, NPC, gun, elevator,
        // execution display. Inactive NPCs, inactive guns and used guns are left out.
        var world = StandIn.AllObjects().Select(go => go.GetComponent<Machine>() is Machine m ? $"{m.name} {m.state}"
            : go.GetComponent<Npc>() is Npc n && go.activeInHierarchy
                ? FormattableString.Invariant($"{n.name} stage {Npc.ProcessIndexDictionary.GetValueOrDefault(n.NpcType)} at {n.transform.position.x:0.##}{(n.coll.enabled ? "" : " (off)")}")
            : go.GetComponent<WorldWeapon>() is WorldWeapon g && go.activeInHierarchy && !g.flag.Has(WorldTrigger.Flag.Used)
                ? FormattableString.Invariant($"gun {((GunSO)Build.Get(g, "gun")).name} at {g.transform.position.x:0.##}")
            : go.GetComponent<Elevator>() is Elevator e ? $"elevator level {e.currentLevel} {Build.Get(e, "state")}"
            : go.GetComponent<ExecuteRoomDisplay>() is ExecuteRoomDisplay d && go.activeInHierarchy && GameState.Is(GameState.ExecuteRoom)
                ? "showing " + d.type : null).Where(w => w != null).ToList();
        if (player != null && player.playerType == Player.PlayerType.Home) world.Insert(0, "skin " + player.homeSkinType);
        var display = GameUI.Instance == null ? null : GameUI.Instance.itemDisplayPage;
        // Inserted at the front after the skin, so the picture comes first when both are shown.
        if (open.Contains(display)) world.Insert(0, "picture " + ((Image)Build.Get(display, "iconImage")).sprite?.name);
        if (world.Count > 0) s.AppendLine("world: " + string.Join(", ", world));
        foreach (var monster in StandIn.AllObjects().Select(go => go.GetComponent<MonsterBase>()).Where(m => m != null))
        {
            var p = monster.transform.position;
            s.AppendLine(FormattableString.Invariant($"monster {monster.name}: hp {monster.HP}/{monster.so.maxHp} position ({p.x:0.00}, {p.y:0.00}) flags {monster.flags}"));
        }
        return s.ToString();
    }

    private static bool FlashlightOn()
    {
        var flashlight = StandIn.FindComponent<Flashlight>();
        return flashlight != null && ((Light)Build.Get(flashlight, "light")).gameObject.activeInHierarchy;
    }

    /// <summary>
    /// The HUD line while its state panel shows: the hp sprite, the gauges' percents, the ammo
    /// and medicine texts, the weapon marks lit, the crosshair and, while open, the boss bar.
    /// </summary>
    private static string Hud(PlayerUI ui, UIPage[] open)
    {
        // Gives an empty string while the state panel is hidden.
        if (!((RectTransform)Build.Get(ui, "playerStateInfoTrans")).gameObject.activeInHierarchy) return "";
        string Percent(object owner, string image) => FormattableString.Invariant(
            $"{((RawImage)Build.Get(owner, image)).material.GetFloat(PAKeys.shpropPercent) * 100:0}%");
        string Text(string name) => ((TMP_Text)Build.Get(ui, name)).text;
        // A mark counts as lit above alpha 0.5. The field prefix "second" is printed as
        // "secondary".
        var marks = new[] { "main", "second", "special" }.Where(m => ((CanvasGroup)Build.Get(ui, m + "WeaponGroup")).alpha > 0.5f)
            .Select(m => m == "second" ? "secondary" : m);
        var crosshair = StandIn.FindComponent<Crosshair>();
        // The default image being off means hidden. Otherwise crosshairImage decides between
        // aiming and shown.
        string sight = !((Image)Build.Get(crosshair, "defaultImage")).enabled ? "hidden"
            : ((Image)Build.Get(crosshair, "crosshairImage")).enabled ? "aiming" : "shown";
        var boss = open.OfType<BossPage>().FirstOrDefault();
        return $"hud: hp sprite {((Image)Build.Get(ui, "playerHpImage")).sprite?.name}, hp {Percent(ui, "hpImage")}, energy {Percent(ui, "energyImage")}, "
            + $"body fluid {Percent(ui, "bodyFluidImage")}, clip {Text("clipBulletCountText")}, reserve {Text("leftBulletCountText")}, "
            + $"medicine {Text("medicineCountText")}, marks {string.Join(" ", marks)}, crosshair {sight}"
            + (boss == null ? "" : $", boss bar {Percent(boss, "hpBar")}") + Environment.NewLine;
    }
}
