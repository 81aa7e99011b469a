/// <summary>
/// extension methods of SceneIndex
/// </summary>
public static class SceneIndexExtension
{
    /// <summary>
    /// True for the four maps, the scenes that have a MapIndex.
    /// </summary>
    public static bool IsGameMap(this SceneIndex sceneIndex)
    {
        return sceneIndex >= SceneIndex.OriginalLab && sceneIndex <= SceneIndex.DefensiveBase;
    }

    /// <summary>
    /// A map's MapIndex is one less than its SceneIndex; other scenes give None.
    /// </summary>
    public static MapIndex GetMapIndex(this SceneIndex sceneIndex)
    {
        return sceneIndex.IsGameMap() ? (MapIndex)((int)sceneIndex - 1) : MapIndex.None;
    }
}
