/*
 * Shows a subprogram with its program and processing types, category, comment, name, an Active
 * flag and the control programs linked to it, as filled in by SubprogramMapper.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SubprogramBaseViewModel : IIdContainer, ISubprogramModel
{
    public long Id { get; set; }

    public ControlProgramTypeBaseViewModel ProgramType { get; set; }

    public ProcessingTypeBaseViewModel ProcessingType { get; set; }

    public string Category { get; set; }

    public string Comment { get; set; }

    public string Name { get; set; }

    public bool Active { get; set; }

    public IdNameModel[] LinkedControlPrograms { get; set; }
}
