// Stand-in for Unity's Light, written for this project: keeps its intensity; lights nothing.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }
}
