/// <summary>
/// Kinds of scene compared with SceneIndex values as ints; Title is the main menu.
/// </summary>
public enum SceneType
{
    Title = SceneIndex.MainMenu
}
