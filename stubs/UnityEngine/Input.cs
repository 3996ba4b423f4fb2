// A stand-in for the Unity engine: the keys held in each frame, fed by the frame loop.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        internal static HashSet<string> held = new HashSet<string>();
        static HashSet<string> before = new HashSet<string>();

        // True on the frame a key goes down.
        public static bool anyKeyDown => held.Any(key => !before.Contains(key));

        public static bool GetKey(string name)
        {
            return held.Contains(name);
        }

        public static bool GetKey(KeyCode key)
        {
            return GetKey(key.ToString().ToLowerInvariant());
        }

        internal static void Hold(IEnumerable<string> keys)
        {
            before = held;
            held = new HashSet<string>(keys);
        }
    }
}
