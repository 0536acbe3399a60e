/*
 * Connects to Google Play Games on Start, signs in, and posts scores to the single high-scores
 * leaderboard. A successful sign-in triggers AdjustHighScore, which loads only the local player's
 * entry and reports that value back when it beats the locally saved best. ShowLeaderBoard opens
 * the leaderboard UI when signed in and otherwise starts a new sign-in.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class Leaderboards : MonoBehaviour
{
    public static Leaderboards instance;

    private static System.Action<bool> og;

    private void Awake()
    {
        // No duplicate check: the last Leaderboards to wake becomes the instance.
        instance = this;
    }
    void Start()
    {
        PlayGamesPlatform.DebugLogEnabled = true;
        // Must come before LogIn, since activation makes Play Games the Social.Active platform
        // that Social.localUser and the later cast depend on.
        PlayGamesPlatform.Activate();
        LogIn();
    }

    public void LogIn()
    {
        print("Login");
        Social.localUser.Authenticate((success) =>
        {
            if (success)
            {
                print("Login success");
                AdjustHighScore();
            }
            else
            {
                print("Login failed");
            }
        });
    }
    public void ShowLeaderBoard()
    {
        print("Show Loeaderboard");
        if (Social.localUser.authenticated)
        {

            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(GPGSIds.leaderboard_high_scores);
        }else
        {
            // Only signs in; the user has to ask again to see the leaderboard.
            LogIn();
        }
    }
    public void AddScoreToLeaderBorad(int score)
    {
        // Scores reported while signed out are dropped.
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, GPGSIds.leaderboard_high_scores, (success) =>
            {
                if (success)
                {
                    print("Update Score Success");

                }
                else
                {
                    print("Update Score Failed");
                }
            });
        }
    }
    void AdjustHighScore()
    {
        if (Social.localUser.authenticated)
        {
            string[] userIDs = new string[] { Social.localUser.id };
            ILeaderboard lb = PlayGamesPlatform.Instance.CreateLeaderboard();
            lb.id = GPGSIds.leaderboard_high_scores;
            // The filter restricts the load to the local user's own entry, which fills
            // localUserScore.
            lb.SetUserFilter(userIDs);
            lb.LoadScores((result) =>
            {
                if (result)
                {
                    if (lb.localUserScore.value > Stats.Instance.Best)
                    {
                        AddScoreToLeaderBorad((int)lb.localUserScore.value);
                    }
                }
            });
        }
    }
}
