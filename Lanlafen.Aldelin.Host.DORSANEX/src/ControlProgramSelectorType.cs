/*
 * Selects control programs, subprograms or their versions. The values are powers of two, but the
 * enum has no Flags attribute.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public enum ControlProgramSelectorType
    {
        None = 0,
        ControlProgram = 1,
        ControlProgramVersion = 2,
        Subprogram = 4,
        SubprogramVersion = 8
    }
}
