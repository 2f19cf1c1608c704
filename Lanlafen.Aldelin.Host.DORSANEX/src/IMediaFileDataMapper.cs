using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Mapper for a MediaFile entity object.
  /// </summary>
  public interface IMediaFileDataMapper
  {
    /// <summary>
    /// Maps MediaFile entity model for editor form.
    /// </summary>
    /// <param name="mediaFile"></param>
    /// <returns></returns>
    public MediaFileEditModel MapForEditor(MediaFile mediaFile);
  }
}
