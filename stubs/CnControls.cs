// Stand-in for the CN Controls on-screen joystick asset. It is not that asset: the host sets each
// axis, as a player's thumb would.
using System.Collections.Generic;

namespace CnControls
{
    public static class CnInputManager
    {
        internal static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

        /// <summary>The host's side: where the stick is held on this axis.</summary>
        public static void SetAxis(string axisName, float value) => _axes[axisName] = value;

        public static float GetAxisRaw(string axisName) => _axes.TryGetValue(axisName, out var v) ? v : 0;
    }
}
