/*
 * Distinguishes two media kinds, MediaFile 1 and DocumentLink 2; 0 is unnamed.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public enum MediaSource
{
    MediaFile = 1,
    DocumentLink,
}
