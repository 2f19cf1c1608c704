/*
 * Edit payload for a media file; the name override and description must be set.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class MediaFileEditModel
{
    public long Id { get; set; }
    public required string FileNameOverride { get; set; }
    public required string Description { get; set; }
    public bool IsRequiredToView { get; set; }
}
