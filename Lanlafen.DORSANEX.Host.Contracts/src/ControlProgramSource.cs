/*
 * Kinds of control program source, numbered from 1, so zero is none of them.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public enum ControlProgramSource
{
    ProgramVersion = 1,
    Link = 2,
    SubprogramVersion = 3,
}
