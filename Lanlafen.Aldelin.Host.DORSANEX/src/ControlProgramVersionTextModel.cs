/*
 * Immutable value tying a file name to a version number and name.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public readonly record struct ControlProgramVersionTextModel(
        string FileName,
        int VersionNumber,
        string Name);
}
