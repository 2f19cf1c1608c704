namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Type of history item.
    /// </summary>
    public enum HistoryItemType
    {
        Create,
        ChangeValue,
        AddToCollection,
        RemoveFromCollection,
        ClearCollection
    }
}
