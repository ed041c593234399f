// Stands in for UnityEngine.Social and its local user: signs in the machine's user, prints scores and progress.
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; internal set; } = new LocalUser();

        static Social()
        {
            Engine.OnReset += () => localUser = new LocalUser();
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Engine.Output("Leaderboard post: " + board + " " + score);
            callback?.Invoke(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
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
