// Stand-in for UnityEngine: Input and KeyCode. There is no device: the keys and mouse axes are set only by
// the example's or a test's own calls (SetKey, SetAxis), and NextFrame ends the frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        A,
        D,
        S,
        W,
        Space,
        Mouse0,
        Mouse1
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressedThisFrame = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressedThisFrame.Contains(key);
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

        public static void SetKey(KeyCode key, bool down)
        {
            if (down && held.Add(key))
                pressedThisFrame.Add(key);
            else if (!down)
                held.Remove(key);
        }

        // "Mouse X"/"Mouse Y" are this frame's mouse movement.
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        // Ends the frame: the keys pressed in it are no longer "down this frame", the mouse stops moving.
        public static void NextFrame()
        {
            pressedThisFrame.Clear();
            axes.Clear();
        }
    }
}
