// Plain stand-in for the Tnk install-tracking plug-in (TnkAd.Plugin): no server is reached; the
// call prints one line.
using System;

namespace TnkAd
{
    public class Plugin
    {
        private static readonly Plugin instance = new Plugin();

        public static Plugin Instance
        {
            get { return instance; }
        }

        public void applicationStarted()
        {
            Console.WriteLine("[TnkAd] applicationStarted");
        }
    }
}
