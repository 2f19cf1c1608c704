using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// MediaFileGrid service.
  /// </summary>
  public interface IMediaFileGridService
  {
    /// <summary>
    /// Returns Grid of <see cref="MediaFileEditModel"/>.
    /// </summary>
    /// <param name="gridOptions">Grid options.</param>
    /// <returns>Grid result with <see cref="MediaFileEditModel"/> records.</returns>
    public GridRequestResult<MediaFileEditModel> GetGrid(MediaFileGridRequestOptions gridOptions);
  }
}
