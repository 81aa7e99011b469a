// Stand-in for Unity's ContactFilter2D, written for this project: the game only asks for no
// filtering, so it carries no settings.
namespace UnityEngine
{
    public struct ContactFilter2D
    {
        public ContactFilter2D NoFilter() { return this; }
    }
}
