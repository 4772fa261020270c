// Small working replacement for the Standard Assets CrossPlatformInputManager: named virtual axes that
// hold the values their owners give them.
using System;
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();

        public static bool AxisExists(string name) { return axes.ContainsKey(name); }
        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            // Throws on a duplicate name, while the Standard Assets manager logs an error instead.
            if (axes.ContainsKey(axis.name)) throw new InvalidOperationException("There is already a virtual axis named " + axis.name + " registered.");
            axes.Add(axis.name, axis);
        }
        public static void UnRegisterVirtualAxis(string name) { axes.Remove(name); }
        public static VirtualAxis VirtualAxisReference(string name) { return axes.TryGetValue(name, out VirtualAxis a) ? a : null; }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out VirtualAxis a) ? a.GetValue : UnityEngine.Input.GetAxis(name); }

        public class VirtualAxis
        {
            public string name { get; private set; }
            float value;
            public VirtualAxis(string name) { this.name = name; }
            public void Update(float value) { this.value = value; }
            public void Remove() { UnRegisterVirtualAxis(name); }
            public float GetValue { get { return value; } }
        }
    }
}
