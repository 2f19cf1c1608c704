/*
 * Input shape for creating or updating a media file; the text fields default to empty strings and
 * FileData defaults to null.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MediaFileInputModel : IIdContainer, IMediaFileInputModel
{
    public long Id { get; set; }

    public long OwnerId { get; set; }

    public string FileName { get; set; } =  string.Empty;

    public string Description { get; set; }  =  string.Empty;

    public byte[] FileData { get; set; }

    public bool IsRequiredToView { get; set; }
}
