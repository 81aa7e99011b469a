/*
 * Builds the main menu canvas and hands UI_MainMenu a list of alternating field names and
 * components: first the button group's CanvasGroup, then one Button per name, each created as a
 * child of that group.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "MainMenu" scene: the menu's buttons inside the group that the logo display locks.
/// </summary>
public static class MainMenuScene
{
    public static void Make()
    {
        var canvas = Build.UI("MainMenuCanvas");
        Build.Add<Canvas>(canvas);
        var menu = Build.Obj("mainMenu", canvas.transform);
        var buttons = Build.Obj("btnsCanvasgroup", menu.transform);
        var fields = new List<object> { "btnsCanvasgroup", Build.Add<CanvasGroup>(buttons) };
        foreach (var name in new[] { "startBtn", "memoriesBtn", "optionBtn", "exitBtn", "cienBtn", "twitterBtn", "patreonBtn" })
        {
            fields.Add(name);
            fields.Add(Build.Add<Button>(Build.Obj(name, buttons.transform)));
        }
        Build.Add<UI_MainMenu>(menu, fields.ToArray());
    }
}
