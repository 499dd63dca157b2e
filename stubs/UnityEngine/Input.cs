// Stand-in for UnityEngine.Input (engine not available here): the host presses keys and the mouse
// button; a key's down state and a button's down or up state last one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        S = 115,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly bool[] pressNext = new bool[3], releaseNext = new bool[3], btnDown = new bool[3], btnUp = new bool[3];

        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return btnDown[button]; }
        public static bool GetMouseButtonUp(int button) { return btnUp[button]; }

        // Host setters: the state shows during the next frame.
        public static void PressKey(KeyCode key) { pressed.Add(key); }
        public static void PressMouse(int button) { pressNext[button] = true; }
        public static void ReleaseMouse(int button) { releaseNext[button] = true; }

        internal static void BeginFrame()
        {
            down.UnionWith(pressed);
            pressed.Clear();
            Array.Copy(pressNext, btnDown, 3);
            Array.Copy(releaseNext, btnUp, 3);
            Array.Clear(pressNext, 0, 3);
            Array.Clear(releaseNext, 0, 3);
        }

        internal static void EndFrame()
        {
            down.Clear();
            Array.Clear(btnDown, 0, 3);
            Array.Clear(btnUp, 0, 3);
        }
    }
}
