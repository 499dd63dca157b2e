// Stands in for VoxelBusters Native Plugins' game services (sign-in and leaderboards): the sign-in
// always succeeds, the leaderboard UI prints its id and closes at once, reported scores print.
using System;

namespace VoxelBusters.NativePlugins
{
    public enum eLeaderboardTimeScope
    {
        WEEK
    }

    public class Score
    {
    }

    public class LocalUser
    {
        public bool IsAuthenticated { get; private set; }

        public void Authenticate(Action<bool, string> _onCompletion)
        {
            IsAuthenticated = true;
            Console.WriteLine("[GameServices] signed in");
            _onCompletion(true, null);
        }

        public void SignOut(Action<bool, string> _onCompletion)
        {
            IsAuthenticated = false;
            Console.WriteLine("[GameServices] signed out");
            _onCompletion(true, null);
        }

        public override string ToString()
        {
            return "LocalUser (authenticated: " + IsAuthenticated + ")";
        }
    }

    public class GameServices
    {
        public LocalUser LocalUser { get; } = new LocalUser();

        public bool IsAvailable()
        {
            // Always true here, where the plugin reports whether the device's game service can be
            // used.
            return true;
        }

        public void ShowLeaderboardUIWithGlobalID(string _globalID, eLeaderboardTimeScope _timeScope, Action<string> _onCompletion)
        {
            Console.WriteLine("[Leaderboard] show " + _globalID);
            _onCompletion(null);
        }

        public void ReportScoreWithGlobalID(string _globalID, long _score, Action<bool, string> _onCompletion)
        {
            if (!LocalUser.IsAuthenticated)
            {
                _onCompletion(false, "The local user is not authenticated.");
                return;
            }
            Console.WriteLine("[Leaderboard] score " + _globalID + " " + _score);
            _onCompletion(true, null);
        }
    }
}
