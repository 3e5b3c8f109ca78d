namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Conflict callback is invoked whenever a conflict
    /// needs to be resolved. The conflict callback will provide
    /// a list of two or more conflicting snapshots, and the data
    /// for each. Some subset of these snapshot - but no fewer than two -
    /// will be discarded.
    ///
    /// Implementations of this delegate are to resolve the underlying
    /// conflict and invoke <c>IConflictResolver.ChooseMetadata(Metadata)</c>
    /// with the selected metadata (which may be new metadata produced via
    /// the SavedGameClient).
    /// </summary>
    /// <param name="resolver">Used to indicate the conflict has been resolved
    /// and which state should be committed.</param>
    /// <param name="original">The original game data as currently
    /// recorded in the cloud.</param>
    /// <param name="originalData">The binary representation of the original
    /// game data.</param>
    /// <param name="unmerged">The data representation of a potentially conflicting
    /// update.</param>
    /// <param name="unmergedData">The binary data of the potentially
    /// conflicting update.</param>
    public delegate void ConflictCallback(IConflictResolver resolver,
                                          ISavedGameMetadata original,
                                          byte[] originalData,
                                          ISavedGameMetadata unmerged,
                                          byte[] unmergedData);
}
