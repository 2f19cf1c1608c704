/*
 * Copies a media file's id, name override, view requirement and description into a new edit model
 * for the editor.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MediaFileDataMapper : IMediaFileDataMapper
{
  public MediaFileEditModel MapForEditor(MediaFile mediaFile) =>
    new MediaFileEditModel {
      Id = mediaFile.Id,
      FileNameOverride = mediaFile.FileNameOverride,
      IsRequiredToView = mediaFile.IsRequiredToView,
      Description = mediaFile.Description
    };
}
