/*
 * Minimal subprogram reference: id, name and the file name of its program.
 */
using DORSANEX.Core.DO;
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SubprogramShortModel : IIdContainer
{
    public long Id { get; set; }

    public string Name { get; set; }

    public string ProgramFileName { get; set; }
}
