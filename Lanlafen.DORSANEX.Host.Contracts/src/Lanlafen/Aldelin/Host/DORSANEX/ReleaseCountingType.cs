/*
 * Lists three release counting modes, 0 to 2; ByNorm is 0 and therefore the default.
 */
#pragma warning disable 1591
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum ReleaseCountingType
{
    ByNorm = 0,
    ByCounter = 1,
    WithoutRelease = 2,
}
