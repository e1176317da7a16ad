// Stand-in for the Play Games plugin and Unity's Social API: a local player signs in at once and
// every report or UI request is printed and kept in Social.Reports.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    internal class LocalUser : ILocalUser
    {
        public bool authenticated { get; set; }

        /// <summary>
        /// Sign-in always succeeds here and calls back at once; the real platform signs in
        /// asynchronously and can report false.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("Social: local player signed in");
            callback(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static readonly List<string> Reports = new List<string>();

        internal static readonly LocalUser user = new LocalUser();

        public static ILocalUser localUser { get { return user; } }

        /// <summary>
        /// Every report succeeds and calls back before returning; real reports go to the server and
        /// can fail.
        /// </summary>
        internal static void Report(string line, Action<bool> callback)
        {
            Reports.Add(line);
            Debug.Log("Social: " + line);
            if (callback != null)
            {
                callback(true);
            }
        }

        public static void ReportProgress(string id, double progress, Action<bool> callback)
        {
            Report("ReportProgress " + id + " " + progress, callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Report("ReportScore " + board + " " + score, callback);
        }

        public static void ShowAchievementsUI()
        {
            Report("ShowAchievementsUI", null);
        }

        public static void ShowLeaderboardUI()
        {
            Report("ShowLeaderboardUI", null);
        }
    }
}

namespace GooglePlayGames
{
    using UnityEngine;

    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static void Activate()
        {
            Debug.Log("Social: Play Games activated");
        }

        public void SignOut()
        {
            Social.user.authenticated = false;
            Debug.Log("Social: local player signed out");
        }

        public void IncrementAchievement(string id, int steps, Action<bool> callback)
        {
            Social.Report("IncrementAchievement " + id + " " + steps, callback);
        }

        public void ShowLeaderboardUI(string id)
        {
            Social.Report("ShowLeaderboardUI " + id, null);
        }
    }
}
