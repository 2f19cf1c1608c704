/*
 * The upload items of one session keyed by Id, with a UTC LastModified timestamp that
 * UpdateLastModified refreshes.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class UploadDataSet : Dictionary<Guid, UploadData>
{
    public DateTime LastModified { get; private set; }

    /// <summary>
    /// Items with duplicate Ids make ToDictionary throw; LastModified is set once the items are in
    /// place.
    /// </summary>
    public UploadDataSet(UploadData[] uploadModels)
        : base(uploadModels.ToDictionary(ud => ud.Id)) =>
        UpdateLastModified();

    public void UpdateLastModified() => LastModified = DateTime.UtcNow;
}
