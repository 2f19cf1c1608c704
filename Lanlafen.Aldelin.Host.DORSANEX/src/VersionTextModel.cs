/*
 * Immutable value pairing a version number with a name.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public readonly record struct VersionTextModel(int VersionNumber, string Name);
}
