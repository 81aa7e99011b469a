// Stand-in for namespaces the game imports with `using` but takes nothing from, written for this
// project: each needs one public type to exist, so each gets one small real one.
using System;

namespace UnityEngine.Serialization
{
    /// <summary>
    /// Unity's rename marker for serialized fields; M10.cs imports the namespace.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>
    /// Unity's assertions; WorldWeapon.cs imports the namespace.
    /// </summary>
    public static class Assert
    {
    }
}

namespace MyToolkit.Drawer
{
    /// <summary>
    /// Only makes the namespace exist: PlayerUI.cs imports MyToolkit.Drawer (an inspector-drawer
    /// package) and uses nothing from it.
    /// </summary>
    public static class DrawerNamespace { }
}
