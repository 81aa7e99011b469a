// Stand-in for Unity's UI RawImage, written for this project: a Graphic whose material the game drives.
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
    }
}
