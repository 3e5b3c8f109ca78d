// Stand-in for the engine's social API (UnityEngine.Social and UnityEngine.SocialPlatforms): it
// hands every call to the active platform, which Play Games sets on Activate. Before that, a local
// platform that is never signed in answers.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
    }

    internal sealed class LocalPlatform : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser => this;
        public void Authenticate(Action<bool> callback) => callback(false);
        public void ReportScore(long score, string board, Action<bool> callback) => callback(false);
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback(false);
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        static ISocialPlatform active = new LocalPlatform();
        static Social() { Host.Resetting += () => active = new LocalPlatform(); }

        public static ISocialPlatform Active { get => active; set => active = value; }
        public static ILocalUser localUser => active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => active.ReportScore(score, board, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => active.ReportProgress(achievementID, progress, callback);
    }
}
