namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Service to operate MediaFileStorage entity object.
  /// </summary>
  public interface IMediaFileStorageDataService
  {
    /// <summary>
    /// Returns folder for attachment of mediafile.
    /// </summary>
    /// <param name="mediaFile">Media file to get folder for.</param>
    /// <returns>Folder path.</returns>
    string GetFolderPath(MediaFileStorage mediaFile);

    /// <summary>
    /// Returns full file path on disk to the data of media file.
    /// </summary>
    /// <param name="mediaFile">MediaFile entity object.</param>
    /// <returns>File Path</returns>
    string GetFilePath(MediaFileStorage mediaFile);

    /// <summary>
    /// Returns media file bytes for media file.
    /// </summary>
    /// <param name="mediaFile">MediaFile entity object to get file bytes for.</param>
    /// <returns>Bytes with media file data.</returns>
    byte[] GetData(MediaFileStorage mediaFile);

    /// <summary>
    /// Returns strem with media file data for mediaFile specified.
    /// </summary>
    /// <param name="mediaFile">MediaFile entity object to stream file for.</param>
    /// <returns>Data stream for media file.</returns>
    BrowserViewableMediaStream GetDataStream(MediaFileStorage mediaFile);

    /// <summary>
    /// Returns true if the data for media file exists.
    /// </summary>
    /// <param name="mediaFile">MediaFile entity object to check bytes for.</param>
    /// <returns>True if data is available for media file; false otherwise.</returns>
    bool IsFileDataExists(MediaFileStorage mediaFile);

    /// <summary>
    /// Saves file data and creates a folder for it if it does not exist.
    /// </summary>
    /// <param name="mediaFile">MediaFile entity object.</param>
    /// <param name="data">Data to put to file.</param>
    void WriteData(MediaFileStorage mediaFile, byte[] data);
  }
}
