// Plain stand-in for the Facebook SDK (Facebook.Unity.FB): no Facebook is reached; Init succeeds
// at once and calls its init callback, and each call prints one line.
using System;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>The hide callback is never called: no Facebook overlay covers the game.</summary>
        public static void Init(Action onInitComplete, Action<bool> onHideUnity)
        {
            Console.WriteLine("[Facebook] Init");
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp()
        {
            Console.WriteLine("[Facebook] ActivateApp");
        }
    }
}
