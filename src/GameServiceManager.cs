/*
 * Singleton that handles game service sign-in, sign-out, leaderboard display and score reporting
 * through the VoxelBusters native plugin. InitGameServiceManager copies the first three
 * leaderboard global IDs into rankingIDs, which later calls index by userInfoCache.currentLan,
 * then tries to log in unless an earlier attempt failed. The shared state is
 * userInfoCache.isPlayServiceFailed: set after a failed login, a sign-out, or closing the
 * leaderboard while unauthenticated, cleared on a successful login, and saved after each change.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;
using GameServices = VoxelBusters.NativePlugins.GameServices;
using RenneVio.Patterns;

public class GameServiceManager : Singleton<GameServiceManager>
{
    string[] rankingIDs;

    public void InitGameServiceManager()
    {

        if (NPSettings.GameServicesSettings.LeaderboardMetadataCollection != null)
        {
            Debug.Log(NPSettings.GameServicesSettings.LeaderboardMetadataCollection.Length);
            // Fixed at three slots, so the leaderboard collection needs at least three entries or
            // the loop throws IndexOutOfRangeException.
            rankingIDs = new string[3];
            for (int i = 0; i < rankingIDs.Length; i++)
            {
                rankingIDs[i] = NPSettings.GameServicesSettings.LeaderboardMetadataCollection[i].GlobalID;
            }
        }

        // After a failed login, automatic sign-in is skipped; ShowHighScoreRanking can still log
        // in on demand.
        if (GameDataManager.userInfoCache.isPlayServiceFailed)
            return;
        LoginGameService();
    }

    /// <summary>
    /// Does nothing when game services are unavailable; onComplete runs only on success, while the
    /// user cache is saved on success or failure.
    /// </summary>
    public void LoginGameService(System.Action onComplete = null)
    {
        if (!NPBinding.GameServices.IsAvailable()) return;

        NPBinding.GameServices.LocalUser.Authenticate((_success, _error) => {
            if (_success)
            {
                Debug.Log("Sign-In Successfully");
                Debug.Log("Local User Details : " + NPBinding.GameServices.LocalUser);
                GameDataManager.userInfoCache.isPlayServiceFailed = false;
                if (onComplete != null)
                {
                    onComplete();
                }
            }
            else
            {
                Debug.Log("Sign-In Failed with error " + _error);
                GameDataManager.userInfoCache.isPlayServiceFailed = true;
            }
            GameDataManager.Instance.SaveUserCache(false);
        });
    }

    public void SignOutGameService()
    {
        NPBinding.GameServices.LocalUser.SignOut((_success, _error) => {
            GameDataManager.userInfoCache.isPlayServiceFailed = true;
            if (_success)
            {
                Debug.Log("Local user is signed out successfully!");
            }
            else
            {
                Debug.Log("Request to signout local user failed.");
                Debug.Log("Error= " + _error.GetPrintableString() + ".");
            }
            GameDataManager.Instance.SaveUserCache(true);
        });
    }

    /// <summary>
    /// An unauthenticated user is logged in first and the leaderboard opens from the completion
    /// callback, so a failed login opens nothing.
    /// </summary>
    public void ShowHighScoreRanking()
    {
        if (!NPBinding.GameServices.LocalUser.IsAuthenticated)
        {
            LoginGameService(delegate
            {
                ShowLeaderBoard(rankingIDs[GameDataManager.userInfoCache.currentLan]);
            });
        }
        else
        {
            ShowLeaderBoard(rankingIDs[GameDataManager.userInfoCache.currentLan]); 
        }
    }

    /// <summary>
    /// Blocks a second leaderboard UI while one is open; the close callback clears it.
    /// </summary>
    bool isShowing;
    private void ShowLeaderBoard(string globalID)
    {
        if (isShowing)
            return;
        isShowing = true;
        NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(globalID, eLeaderboardTimeScope.WEEK, (_error) => {
            isShowing = false;
            Debug.Log("Closed leaderboard UI." + _error);
            // A user who is no longer authenticated after closing is marked failed, so the next
            // InitGameServiceManager skips automatic login.
            if (!NPBinding.GameServices.LocalUser.IsAuthenticated)
            {
                GameDataManager.userInfoCache.isPlayServiceFailed = true;
                GameDataManager.Instance.SaveUserCache(true);
            }
        });
    }

    /// <summary>
    /// Picks the leaderboard by currentLan, which must index one of the three stored IDs (0 to 2).
    /// </summary>
    public void ReportHighScore(int score)
    {
        ReportScore(rankingIDs[GameDataManager.userInfoCache.currentLan], score);
    }

    private void ReportScore(string globalID, int score)
    {
        //로그인이 된 상태가 아니라면 이 함수는 스코어를 저장하지 않는다.
        // Check if local user is authenticated?
        if (!NPBinding.GameServices.LocalUser.IsAuthenticated)
        {
            // then, don't sumbit score
            return;
        }

        // The submission result is only logged; nothing is retried.
        Debug.Log("hiscoreID: " + globalID);

        // Now, report score.
        NPBinding.GameServices.ReportScoreWithGlobalID(globalID, score, (_success, _error) => {
            if (_success)
            {
                // We have successfully submitted the scores
                Debug.Log("[MELMEMEX] Request to report score to leaderboard with GID= " + globalID + " finished successfully.");
                Debug.Log("[MELMEMEX] New score= " + score + ".");
            }
            else
            {
                // Failed to submit scores, please try again.
                Debug.Log("[MELMEMEX] Request to report score to leaderboard with GID= " + globalID + " failed.");
                Debug.Log("[MELMEMEX] Error= " + _error.GetPrintableString() + ".");
            }
        });
    }

    private void OnLoadScoresFinished(Score[] _scores, Score _localUserScore, string _error)
    {
        Debug.Log("[MELMEMEX] OnLoad Score Finished");
    }
}
