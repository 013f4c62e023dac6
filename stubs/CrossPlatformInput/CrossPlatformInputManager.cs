// Stand-in for the Unity sample assets' CrossPlatformInputManager: keeps the axis values in memory; see README.
using System.Collections.Generic;

namespace UnitySampleAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        /// <summary>The last value set for each axis.</summary>
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

        public static void SetAxis(string name, float value) => Axes[name] = value;
    }
}
