// Stand-in for Standard Assets' cross-platform input, the input device: an axis reads what the host set, 0 when unset.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetAxis(string name, float value) => axes[name] = value;

        public static float GetAxisRaw(string name) => axes.TryGetValue(name, out var value) ? value : 0;
    }
}
