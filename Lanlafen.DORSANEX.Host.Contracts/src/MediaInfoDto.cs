/*
 * Media reference with its source and an optional document link type.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class MediaInfoDto
{
    public long Id { get; set; }
    public string Name { get; set; }
    public MediaSource MediaSource { get; set; }
    public DocumentLinkType? DocumentLinkType { get; set; }
}
