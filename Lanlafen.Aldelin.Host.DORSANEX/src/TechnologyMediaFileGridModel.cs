/*
 * Grid row for a media file attached to a technology owner. It holds the owner's type, name and
 * order text, an optional file name override, a description and a flag telling whether viewing is
 * required.
 */
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;
public class TechnologyMediaFileGridModel
{
    public long Id { get; set; }
    public MediaFileOwnerType OwnerType { get; set; }
    public string OwnerName { get; set; }
    public string OwnerOrder { get; set; }

    public string FileNameOverride { get; set; }
    public string Description { get; set; }

    public bool IsRequiredToView { get; set; }
}
