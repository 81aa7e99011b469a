// Stand-in for Unity's Resolution, written for this project: real math, only the members the game and the stand-in use.
namespace UnityEngine
{
    /// <summary>Screen resolution in pixels plus refresh rate in Hz.</summary>
    public struct Resolution
    {
        public int width { get; set; }

        public int height { get; set; }

        public override string ToString()
        {
            return width + " x " + height;
        }
    }
}
