using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Service for getting access to MediaFile entities objects.
  /// </summary>
  public interface IMediaFileDataService
  {
    /// <summary>
    /// Returns MediaFile entity object by Id.
    /// </summary>
    /// <exception cref="ArgumentNullException">Thrown when media file isn't found.</exception>
    /// <param name="mediaFileId">Id of the Media file</param>
    MediaFile GetMediaFile(long mediaFileId);

    /// <summary>
    /// Removes child MediaFile entity object by Id.
    /// </summary>
    /// <exception cref="ArgumentNullException">Argument media file id is null.</exception>
    /// <param name="fileId">Id of a child MediaFile entity object which should be removed.</param>
    public void RemoveMediaFile(long fileId);

    /// <summary>
    /// Removes child MediaFile entity object.
    /// </summary>
    /// <exception cref="ArgumentNullException">Argument media file is null.</exception>
    /// <param name="file">Child object which should be removed.</param>
    public void RemoveMediaFile(MediaFile file);

    /// <summary>
    /// Creates new MediaFile object by it's owner id and media file path.
    /// </summary>
    /// <exception cref="ArgumentException">Owner isn't eligible to own a media file.</exception>
    /// <exception cref="ArgumentNullException">Owner is not found or file data is null.</exception>
    /// <param name="ownerId">Owner Id</param>
    /// <param name="fileName">Path to file.</param>
    /// <param name="data">File file.</param>
    /// <returns>MediaFile object</returns>
    public MediaFile CreateMediaFile(long ownerId, string fileName, byte[] data);

    /// <summary>
    /// Creates new MediaFile object by owner and media file path.
    /// </summary>
    /// <exception cref="ArgumentException">Thrown when owner is not eligible to own a media file.</exception>
    /// <exception cref="ArgumentNullException">Thrown when owner is null or fileData is null.</exception>
    /// <param name="owner">Owner entity object.</param>
    /// <param name="fileName">File path.</param>
    /// <param name="data">File file.</param>
    /// <returns>MediaFile object</returns>
    public MediaFile CreateMediaFile(IMediaFileOwner owner, string fileName, byte[] data);

    /// <summary>
    /// Returns file data stream for Id specified.
    /// </summary>
    /// <exception cref="ArgumentNullException">Thrown when media file with given id is not found.</exception>
    /// <param name="mediaFileId">MediaFile id in the database.</param>
    public BrowserViewableMediaStream GetDataStream(long mediaFileId);

    /// <summary>
    /// Returns a file data stream for object specified.
    /// </summary>
    /// <exception cref="ArgumentNullException">Thrown when media file is not specified.</exception>
    /// <param name="file">MediaFile object.</param>
    public BrowserViewableMediaStream GetDataStream(MediaFile file);

    /// <summary>
    /// Returns byte buffer from database for media file by id.
    /// </summary>
    /// <exception cref="ArgumentNullException">Thrown when media file with given id is not found.</exception>
    /// <param name="fileId">Id of MediaFile entity object.</param>
    /// <returns>Media file data</returns>
    public byte[] GetData(long fileId);

    /// <summary>
    /// Returns byte buffer from database for MediaFile entity object.
    /// </summary>
    /// <exception cref="ArgumentNullException">Thrown when media file is not specified.</exception>
    /// <param name="file">MediaFile entity object.</param>
    /// <returns>Media file data</returns>
    public byte[] GetData(MediaFile file);

    /// <summary>
    /// Updates a child MediaFile information for MediaFile owner.
    /// </summary>
    /// <exception cref="ArgumentNullException">Thrown when the remove model is null</exception>
    /// <param name="model">MediaFile edit model.</param>
    public void UpdateMediaFile(MediaFileEditModel model);

    /// <summary>
    /// Moves a file up in the list.
    /// </summary>
    /// <param name="mediaFileId">Child file to move up.</param>
    void MoveUp(long mediaFileId);

    /// <summary>
    /// Moves a file down in the list of owner's files.
    /// </summary>
    /// <param name="mediaFileId">Child file to move down.</param>
    void MoveDown(long mediaFileId);

    /// <summary>
    /// Gets all MediaFiles for an owner.
    /// </summary>
    /// <param name="ownerId">Owner Id.</param>
    public MediaFileEditModel[] GetListByOwner(long ownerId);
  }
}
