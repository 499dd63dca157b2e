// Plain stand-in for the OneSignal push SDK: no server is reached; StartInit returns a builder and
// EndInit prints one line.
using System;

public class OneSignal
{
    public static Builder StartInit(string appID, string googleProjectNumber)
    {
        return new Builder(appID);
    }

    public class Builder
    {
        private readonly string appID;

        internal Builder(string appID)
        {
            this.appID = appID;
        }

        public void EndInit()
        {
            Console.WriteLine("[OneSignal] init " + appID);
        }
    }
}
