// Stand-in for Unity's standard assets: the cross-platform input's virtual axes, kept by name, and
// the waypoint circuit that marks a route. The AI driving along a circuit is not rebuilt.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();

        public static bool AxisExists(string name) => axes.ContainsKey(name);

        public static void RegisterVirtualAxis(VirtualAxis axis) => axes.Add(axis.name, axis);

        public static VirtualAxis VirtualAxisReference(string name) => axes.GetValueOrDefault(name);

        public class VirtualAxis
        {
            public readonly string name;
            float value;

            public VirtualAxis(string name) => this.name = name;

            public float GetValue => value;

            public void Update(float value) => this.value = value;

            public void Remove() => axes.Remove(name);
        }
    }
}

namespace UnityStandardAssets.Utility
{
    public class WaypointCircuit : MonoBehaviour
    {
    }

    public class WaypointProgressTracker : MonoBehaviour
    {
        public WaypointCircuit circuit;

        public void SetCircuit(WaypointCircuit circuit) => this.circuit = circuit;
    }
}
