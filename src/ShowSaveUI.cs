/*
 * Unity component that opens the Play Games saved-game picker, where the player can browse, create
 * or delete saves.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class ShowSaveUI : MonoBehaviour
{
    static Action<SelectUIStatus, ISavedGameMetadata> onSaveSelected;

    public void ShowSaveSystemUI(ILocalUser user)
    {
        uint maxDisplayedSaves = 5;
        bool showCreateSave = true;
        bool showDeleteSave = true;
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        // Without a saved-game client, no picker is shown and an error is logged instead.
        if (savedGameClient != null)
        {
            // The picker is titled "Saves", lists up to five saves, and offers both the create and
            // the delete option.
            savedGameClient.ShowSelectSavedGameUI(
                "Saves", maxDisplayedSaves, showCreateSave, showDeleteSave, (SelectUIStatus status, ISavedGameMetadata saveGame) =>
                {
                    if (status != SelectUIStatus.SavedGameSelected)
                    {
                        return;
                    }
                });
            return;

        }

        Debug.LogError("Save Game client is null...");
    }

    public void ShowUI()
    {
        // Opens the picker for the current Unity social local user.
        ShowSaveSystemUI(Social.localUser);
    }
}
