// Stands in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): the same local account as UnityEngine.Social.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2
    }

    public enum LeaderboardCollection
    {
        Public = 1
    }

    public enum LeaderboardTimeSpan
    {
        AllTime = 3
    }

    public class Achievement
    {
        public int CurrentSteps { get; set; }
    }

    public class LeaderboardScoreData
    {
        public IScore[] Scores { get; }
        public IScore PlayerScore { get; }

        public LeaderboardScoreData(IScore[] scores, IScore playerScore)
        {
            Scores = scores;
            PlayerScore = playerScore;
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        public static PlayGamesPlatform Activate()
        {
            // Returns the instance without making it Social.Active, unlike the real plugin's
            // Activate.
            return Instance;
        }

        // Steps add up per achievement; fails when signed out.
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            bool success = LocalAccount.authenticated;
            if (success)
            {
                int old;
                LocalAccount.steps.TryGetValue(achievementID, out old);
                LocalAccount.steps[achievementID] = old + steps;
            }
            Social.Answer(callback, success);
        }

        // Null when signed out, as the real plugin.
        public Achievement GetAchievement(string achievementId)
        {
            if (!LocalAccount.authenticated)
            {
                return null;
            }
            int current;
            LocalAccount.steps.TryGetValue(achievementId, out current);
            return new Achievement { CurrentSteps = current };
        }

        // The only entry is the local player's best score (rank 1); without one, Scores is empty and PlayerScore is 0 at rank 0.
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            long best;
            LeaderboardScoreData data;
            // start, collection and timeSpan are ignored; the real plugin loads up to rowCount
            // players' entries from the server.
            if (LocalAccount.authenticated && LocalAccount.scores.TryGetValue(leaderboardId, out best))
            {
                var own = new Score(LocalAccount.playerId, best, 1);
                data = new LeaderboardScoreData(rowCount > 0 ? new IScore[] { own } : new IScore[0], own);
            }
            else
            {
                data = new LeaderboardScoreData(new IScore[0], new Score(LocalAccount.playerId, 0, 0));
            }
            Engine.Later(() => callback(data));
        }
    }
}
