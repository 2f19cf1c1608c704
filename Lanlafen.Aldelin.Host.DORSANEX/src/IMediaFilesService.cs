using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Interface for <see cref="IMediaFilesService"/> service.
  /// </summary>
  public interface IMediaFilesService
  {
    /// <summary>
    /// Gets MediaFile by id.
    /// </summary>
    /// <param name="id">MediaFile id.</param>
    public MediaFileViewModel Get(long id);

    /// <summary>
    /// Adds MediaFile.
    /// </summary>
    /// <param name="dto">MediaFile model.</param>
    public MediaFileViewModel Add(MediaFileInputModel dto);

    /// <summary>
    /// Updates MediaFile.
    /// </summary>
    /// <param name="dto">MediaFile model.</param>
    public MediaFileViewModel Update(MediaFileInputModel dto);

    /// <summary>
    /// Deletes MediaFile.
    /// </summary>
    /// <param name="id">The Id of MediaFile to delete.</param>
    /// <returns>The ownerId.</returns>
    public long Delete(long id);

    /// <summary>
    /// Gets Grid of <see cref="MediaFileViewModel"/>.
    /// </summary>
    /// <param name="ownerId">Owner Id.</param>
    /// <param name="gridRequestOptions">Grid options.</param>
    /// <param name="renamer">Function to rename column.</param>
    /// <param name="localizer"></param>
    /// <returns>Grid result with <see cref="MediaFileViewModel"/> records.</returns>
    public GridRequestResult<MediaFileViewModel> GetGrid(long ownerId, GridRequestOptions gridRequestOptions, Func<string, string>? renamer = null, Func<Enum, string>? localizer = null);

    /// <summary>
    /// Moves media file up in a list.
    /// </summary>
    /// <param name="id">Id of media file that should be moved up in a list.</param>
    public void MoveUp(long id);

    /// <summary>
    /// Moves media file down in a list.
    /// </summary>
    /// <param name="id">Id of media file that should be moved down in a list.</param>
    public void MoveDown(long id);
  }
}
