/*
 * Keeps the game's state in one Play Games cloud slot named "Save" and refuses to overwrite it
 * until it has been loaded. AutoLoad opens the slot, reads its bytes and merges them through
 * CloudDataBundle. Only a successful merge, or a slot with no description, sets
 * firstLoadCompleted. Before that flag is set, AutoSave sets saveAwaitingLoad and starts a load,
 * and the load calls AutoSave again once it finishes. While a save holds the slot open, further
 * AutoSave calls only set saveQueued, and the commit callback runs one more save for them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;

namespace _Scripts;

public static class SaveAndLoadCloud {

	/// <summary>
	/// Metadata from the latest save open or commit. Both methods check its IsOpen flag to detect a
	/// save still in progress.
	/// </summary>
	private static ISavedGameMetadata currentGameData;

    /// <summary>
    /// Stays false until cloud data has been merged or the slot is found empty, so fresh local
    /// state never overwrites an unloaded cloud copy.
    /// </summary>
    private static bool firstLoadCompleted = false;
    private static bool saveQueued = false;
    private static bool saveAwaitingLoad = false;
    /// <summary>
    /// The value of realtimeSinceStartup at the last successful commit. It is used to add only the
    /// play time since then to the slot's total.
    /// </summary>
    private static System.TimeSpan lastSaveTime = System.TimeSpan.FromSeconds(0);

    public static void DeleteAllSaves()
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

        // Deletes every saved game the client lists, not only "Save". If the fetch fails, nothing
        // is deleted.
        savedGameClient.FetchAllSavedGames(DataSource.ReadCacheOrNetwork, (reqStatus, metaData) =>
        {
            if (reqStatus == SavedGameRequestStatus.Success)
            {
                for (int i = 0; i < metaData.Count; i++)
                {
                    savedGameClient.Delete(metaData[i]);
                    Debug.Log("Deleted: " + metaData[i].Filename);
                }
            }
        });
    }

    public static void AutoLoad()
    {
        Debug.Log("AutoLoad Function");

        if(currentGameData != null && currentGameData.IsOpen)
        {
            Debug.Log("AutoLoad Function: Save underway. Exiting function.");
            return;
        }

        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;


        // If the slot has conflicting versions, the one with the longest play time is kept before
        // the callback runs.
        savedGameClient.OpenWithAutomaticConflictResolution("Save", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (getSaveStatus, openedData) =>
        {
            // A failed open sets nothing, so firstLoadCompleted stays false and any waiting save
            // stays pending.
            if(getSaveStatus == SavedGameRequestStatus.Success)
            {
                // AutoSave always writes a description, so a slot without one has never been
                // committed. Treating it as loaded lets the first save go ahead.
                if (openedData.Description == null || openedData.Description == "(null)" || openedData.Description == string.Empty)
                {
                    Debug.Log("No data found to load. Enabling saving.");
                    firstLoadCompleted = true;
                    if (saveAwaitingLoad)
                    {
                        saveAwaitingLoad = false;
                        AutoSave();
                    }
                    return;
                }

                savedGameClient.ReadBinaryData(openedData, (readReqStatus, data) =>
                {
                    if(readReqStatus == SavedGameRequestStatus.Success)
                    {
                        // If the merge fails, firstLoadCompleted stays false and AutoSave keeps
                        // refusing to write.
                        if(CloudDataBundle.MergeData(CloudDataBundle.DeserializeBundle(data)))
                        {
                            firstLoadCompleted = true;
                            if (saveAwaitingLoad)
                            {
                                saveAwaitingLoad = false;
                                AutoSave();
                            }
                            Debug.Log("Load Successful");
                        }
                        else
                        {
                            Debug.Log("Error merging save");
                        }
                    }
                    else
                    {
                        Debug.Log("Failed to read save data bundle: " + readReqStatus);
                    }         
                });
            }
        });
    }

    public static void AutoSave()
    {
        string descriptionString;
        byte[] saveData;
        SavedGameMetadataUpdate updatedMetadata;

        Debug.Log("AutoSave Function");

        //So we dont save when we didnt successfully load down cloud
        if (!firstLoadCompleted)
        {
            Debug.Log("AutoSave Function: AutoLoad has not completed yet, running AutoLoad first.");
            saveAwaitingLoad = true;
            AutoLoad();
            return;
        }

        //We cannot save while file operation in progress. Queue Save for once it is completed.
        if(currentGameData != null)
        {
            if (currentGameData.IsOpen)
            {
                Debug.Log("AutoSave Function: File operation already underway. Save Queued.");
                saveQueued = true;
                return;
            }
            else
            {
                // The flag is cleared before the save starts, so this run serves any queued
                // request and it is not repeated.
                saveQueued = false;
            }
        }

        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

        savedGameClient.OpenWithAutomaticConflictResolution("Save", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (savedGameReqStat, openedData) =>
        {
            if (savedGameReqStat != SavedGameRequestStatus.Success)
            {
                Debug.Log("Save Failed: " + savedGameReqStat);
                return;
            }
            currentGameData = openedData;

            descriptionString = "Saved On: " + System.DateTime.Now;
            // The bundle is built inside the open callback, so the save holds the state from that
            // moment, not from when AutoSave was called.
            saveData = CloudDataBundle.SerializeBundle(CloudDataBundle.GetCurrentDataBundle());

            // Played time grows by the seconds since the last successful commit. Example: with 600
            // s stored, realtimeSinceStartup at 300 and lastSaveTime at 120, the new total is 600
            // + 180 = 780 s.
            updatedMetadata = new SavedGameMetadataUpdate.Builder()
				.WithUpdatedDescription(descriptionString)
                .WithUpdatedPlayedTime(openedData.TotalTimePlayed.Add(System.TimeSpan.FromSeconds(Time.realtimeSinceStartup) - lastSaveTime))
				.Build();

            savedGameClient.CommitUpdate(openedData, updatedMetadata, saveData, (commitUpdateReqStat, committedSave) =>
            {
                currentGameData = committedSave;
                if (commitUpdateReqStat == SavedGameRequestStatus.Success)
                {
                    Debug.Log("Save Successful: " + updatedMetadata.UpdatedDescription);
                    // Only a successful commit moves this mark, so the time from a failed save is
                    // still counted by the next one.
                    lastSaveTime = System.TimeSpan.FromSeconds(Time.realtimeSinceStartup);
                }
                else
                {
                    Debug.Log("Save Failed: " + commitUpdateReqStat);
                }

                // Runs another save for requests that arrived during this one. That save rebuilds
                // the bundle, so it carries the newest state.
                if (saveQueued)
                {
                    AutoSave();
                }
            });
        });
	}
}
