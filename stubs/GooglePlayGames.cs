// Stand-in for Google Play Games sign-in and leaderboards, with Unity's Social API (a sign-in service, not rebuilt):
// one local player signs in; reported scores are kept in memory, the best per board and player.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static readonly Dictionary<(string board, string player), long> scores = new Dictionary<(string, string), long>();

        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public static void Activate() => Social.Active = Instance;

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }
        public string id => "local-player";

        /// <summary>
        /// Sign-in succeeds at once, with no dialog; the real service can fail or be cancelled.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public void SignOut() => authenticated = false;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated)
                scores[(board, id)] = Math.Max(score, scores.GetValueOrDefault((board, id)));
            callback(authenticated);
        }

        public ILeaderboard CreateLeaderboard() => new Leaderboard();

        /// <summary>
        /// Writes the scores to the console instead of showing the leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI(string board)
        {
            Console.WriteLine("Leaderboard " + board + ":");
            foreach (var entry in scores)
                if (entry.Key.board == board)
                    Console.WriteLine("  " + entry.Key.player + " " + entry.Value);
        }

        class Leaderboard : ILeaderboard, IScore
        {
            string[] players = { Instance.id };
            public string id { get; set; }
            public IScore localUserScore => this;
            public long value { get; private set; }
            public void SetUserFilter(string[] userIDs) => players = userIDs;

            public void LoadScores(Action<bool> callback)
            {
                // Loading cannot fail here, and only this one player's stored score can be loaded.
                value = Array.IndexOf(players, Instance.id) >= 0 ? scores.GetValueOrDefault((id, Instance.id)) : 0;
                callback(true);
            }
        }
    }
}

namespace GooglePlayGames.BasicApi { }

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
        string id { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        long value { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        IScore localUserScore { get; }
        void SetUserFilter(string[] userIDs);
        void LoadScores(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active;
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }
}
