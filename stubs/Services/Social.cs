// Stands in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): one local player whose scores and achievements stay in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Only id and userName here; Unity's IUserProfile also carries isFriend, state and image.
    /// </summary>
    public interface IUserProfile
    {
        string id { get; }
        string userName { get; }
    }

    /// <summary>
    /// Unity's ILocalUser also has friends, underage and LoadFriends, which this stub leaves out.
    /// </summary>
    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    /// <summary>
    /// Only userID, value and rank; Unity's IScore also has leaderboardID, date, formattedValue and
    /// its own ReportScore.
    /// </summary>
    public interface IScore
    {
        string userID { get; }
        long value { get; }
        int rank { get; }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    // The one account of this device: sign-in state, best score per leaderboard, achievement progress and steps.
    public static class LocalAccount
    {
        public const string playerId = "local-player";
        public const string playerName = "Player";

        public static bool authenticated;
        public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public static readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        public static readonly Dictionary<string, int> steps = new Dictionary<string, int>();

        // Host side: signed out, nothing reported (a fresh account).
        public static void Reset()
        {
            authenticated = false;
            scores.Clear();
            progress.Clear();
            steps.Clear();
        }
    }

    public class UserProfile : IUserProfile
    {
        public string id { get; }
        public string userName { get; }

        public UserProfile(string id, string userName)
        {
            this.id = id;
            this.userName = userName;
        }
    }

    public class LocalUser : UserProfile, ILocalUser
    {
        public LocalUser() : base(LocalAccount.playerId, LocalAccount.playerName)
        {
        }

        public bool authenticated
        {
            get { return LocalAccount.authenticated; }
        }

        // Sign-in always succeeds, at the start of the next frame.
        public void Authenticate(Action<bool> callback)
        {
            Engine.Later(() =>
            {
                LocalAccount.authenticated = true;
                if (callback != null)
                {
                    callback(true);
                }
            });
        }
    }

    public class Score : IScore
    {
        public string userID { get; }
        public long value { get; }
        public int rank { get; }

        public Score(string userID, long value, int rank)
        {
            this.userID = userID;
            this.value = value;
            this.rank = rank;
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static readonly LocalUser user = new LocalUser();

        public static ILocalUser localUser
        {
            get { return user; }
        }

        // Keeps the best score per leaderboard; fails when signed out.
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool success = LocalAccount.authenticated;
            if (success)
            {
                long best;
                if (!LocalAccount.scores.TryGetValue(board, out best) || score > best)
                {
                    LocalAccount.scores[board] = score;
                }
            }
            Answer(callback, success);
        }

        // Keeps the highest progress per achievement; fails when signed out.
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool success = LocalAccount.authenticated;
            if (success)
            {
                double old;
                if (!LocalAccount.progress.TryGetValue(achievementID, out old) || progress > old)
                {
                    LocalAccount.progress[achievementID] = progress;
                }
            }
            Answer(callback, success);
        }

        // Every id gets a profile: the local player's name for its own id, the id itself otherwise.
        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            var users = new IUserProfile[userIDs.Length];
            for (int i = 0; i < userIDs.Length; i++)
            {
                users[i] = userIDs[i] == LocalAccount.playerId ? user : new UserProfile(userIDs[i], userIDs[i]);
            }
            Engine.Later(() => callback(users));
        }

        // The platform's screens, as plain lines: what the account holds.
        public static void ShowAchievementsUI()
        {
            foreach (var achievement in LocalAccount.progress)
            {
                Console.WriteLine("achievement " + achievement.Key + ": " + achievement.Value + "%");
            }
            foreach (var achievement in LocalAccount.steps)
            {
                Console.WriteLine("achievement " + achievement.Key + ": " + achievement.Value + " steps");
            }
        }

        public static void ShowLeaderboardUI()
        {
            foreach (var board in LocalAccount.scores)
            {
                Console.WriteLine("leaderboard " + board.Key + ": " + board.Value);
            }
        }

        internal static void Answer(Action<bool> callback, bool success)
        {
            if (callback != null)
            {
                Engine.Later(() => callback(success));
            }
        }
    }
}
