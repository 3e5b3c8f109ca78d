// Stand-in for the Play Games plugin (sign-in, saved games, leaderboards, achievements), not rebuilt:
// compiled with the game, since the game holds part of that plugin in src/GooglePlayGames.
// Authenticate signs in unless a test's own call sets refuseSignIn; saved games live in memory by
// name; scores and achievements are recorded and succeed only when signed in; the UIs log a line.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static PlayGamesPlatform instance;
        /// <summary>A test's own call: sign-in is refused while this is set.</summary>
        public static bool refuseSignIn;
        public static bool DebugLogEnabled;

        static PlayGamesPlatform() { Host.Resetting += () => { instance = null; refuseSignIn = false; DebugLogEnabled = false; }; }

        bool signedIn;
        public PlayGamesClientConfiguration configuration { get; private set; }
        public readonly List<(long score, string board)> reportedScores = new List<(long, string)>();
        public readonly List<string> reportedAchievements = new List<string>();
        public readonly List<string> shownUIs = new List<string>();
        readonly SavedGameStore savedGames;

        PlayGamesPlatform() { savedGames = new SavedGameStore(this); }

        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance.configuration = configuration;
        /// <summary>Makes Play Games the engine's social platform.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => this;
        public bool IsAuthenticated() => signedIn;
        public ISavedGameClient SavedGame => savedGames;

        /// <summary>
        /// The callback runs at once, inside this call, whereas the plugin answers only after its
        /// sign-in flow finishes.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            signedIn = !refuseSignIn;
            callback?.Invoke(signedIn);
        }

        public void SignOut() => signedIn = false;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            reportedScores.Add((score, board));
            callback?.Invoke(signedIn);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            reportedAchievements.Add(achievementID);
            callback?.Invoke(signedIn);
        }

        void ShowUI(string line)
        {
            shownUIs.Add(line);
            Debug.Log(line);
        }
        public void ShowLeaderboardUI(string leaderboardId) => ShowUI("Play Games: leaderboard " + leaderboardId + " shown");
        public void ShowAchievementsUI() => ShowUI("Play Games: achievements shown");

        sealed class SavedGameStore : ISavedGameClient
        {
            readonly PlayGamesPlatform platform;
            readonly Dictionary<string, Snapshot> saves = new Dictionary<string, Snapshot>();

            public SavedGameStore(PlayGamesPlatform platform) { this.platform = platform; }

            bool Refused<T>(Action<SavedGameRequestStatus, T> callback)
            {
                if (platform.signedIn) return false;
                callback(SavedGameRequestStatus.AuthenticationError, default(T));
                return true;
            }

            public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                if (Refused(callback)) return;
                if (!saves.TryGetValue(filename, out Snapshot stored)) saves[filename] = stored = new Snapshot { Filename = filename, Description = "", data = new byte[0] };
                callback(SavedGameRequestStatus.Success, stored.Copy(true));
            }

            public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback)
            {
                if (Refused(callback)) return;
                if (!metadata.IsOpen || !saves.TryGetValue(metadata.Filename, out Snapshot stored)) callback(SavedGameRequestStatus.BadInputError, null);
                else callback(SavedGameRequestStatus.Success, (byte[])stored.data.Clone());
            }

            public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                if (Refused(callback)) return;
                if (!metadata.IsOpen) { callback(SavedGameRequestStatus.BadInputError, null); return; }
                var stored = new Snapshot
                {
                    Filename = metadata.Filename,
                    Description = updateForMetadata.IsDescriptionUpdated ? updateForMetadata.UpdatedDescription : metadata.Description,
                    TotalTimePlayed = updateForMetadata.UpdatedPlayedTime ?? metadata.TotalTimePlayed,
                    data = (byte[])updatedBinaryData.Clone(),
                };
                saves[metadata.Filename] = stored;
                callback(SavedGameRequestStatus.Success, stored.Copy(false));
            }

            public void FetchAllSavedGames(DataSource source, Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback)
            {
                if (Refused(callback)) return;
                callback(SavedGameRequestStatus.Success, saves.Values.Select(s => (ISavedGameMetadata)s.Copy(false)).ToList());
            }

            public void Delete(ISavedGameMetadata metadata)
            {
                if (platform.signedIn) saves.Remove(metadata.Filename);
            }

            /// <summary>
            /// No picker is shown: a signed-in player always gets UserClosedUI at once, never a
            /// chosen save, unlike the plugin, which waits for the player's pick.
            /// </summary>
            public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
            {
                if (!platform.signedIn) { callback(SelectUIStatus.AuthenticationError, null); return; }
                platform.ShowUI("Play Games: saved games \"" + uiTitle + "\" shown");
                callback(SelectUIStatus.UserClosedUI, null);
            }
        }

        sealed class Snapshot : ISavedGameMetadata
        {
            internal byte[] data;
            public bool IsOpen { get; private set; }
            public string Filename { get; set; }
            public string Description { get; set; }
            public TimeSpan TotalTimePlayed { get; set; }
            public Snapshot Copy(bool open) => new Snapshot { Filename = Filename, Description = Description, TotalTimePlayed = TotalTimePlayed, data = data, IsOpen = open };
        }
    }

    public class PlayGamesLocalUser
    {
        public class PlayerStats { }
    }

    public class TokenClient { }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}
