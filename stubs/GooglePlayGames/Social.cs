// Stands in for UnityEngine.Social and its local user: signs in the machine's user, keeps scores and progress.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; internal set; } = new LocalUser();

        // Stand-in only: the best score per leaderboard and progress per achievement reported.
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        public static readonly Dictionary<string, double> Progress = new Dictionary<string, double>();

        static Social()
        {
            Engine.OnReset += () => { localUser = new LocalUser(); Scores.Clear(); Progress.Clear(); };
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!Scores.ContainsKey(board) || Scores[board] < score) Scores[board] = score;
            Engine.Output("Leaderboard post: " + board + " " + score);
            callback?.Invoke(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!Progress.ContainsKey(achievementID) || Progress[achievementID] < progress) Progress[achievementID] = progress;
            Engine.Output("Achievement progress: " + achievementID + " " + progress);
            callback?.Invoke(true);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        string userName { get; }
        Texture2D image { get; }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }
        public string userName { get; private set; } = "";
        public Texture2D image { get; private set; }

        // Signs in the machine's user; the answer comes on the next frame, as from the service.
        public void Authenticate(Action<bool> callback)
        {
            StandInQueue.Later(() =>
            {
                authenticated = true;
                userName = Environment.UserName;
                callback(true);
            });
        }
    }
}
