/*
 * Flattens a control program reference book entity into a client model, copying scalar fields and
 * rebuilding its program type, processing type and department as separate model objects.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ReferenceBookOfControlProgramsModel : ExtraFieldsOwner
{
    public long Id { get; set; }

    public string Name { get; set; }

    public ControlProgramTypeModel ProgramType { get; set; }

    public ControlProgramProcessingTypeModel ProcessingType { get; set; }

    public string Category { get; set; }

    public IdNameModel Department { get; set; }

    public string Comment { get; set; }

    public int? Channel { get; set; }

    public ReferenceBookOfControlProgramsModel(ReferenceBookOfControlPrograms program)
    {
        Id = program.Id;
        Name = program.Name;
        // ProgramType and ProcessingType are read without null checks, so the entity must have
        // both loaded or this throws NullReferenceException.
        ProgramType = new ControlProgramTypeModel(program.ProgramType.Name)
        {
            Id = program.ProgramType.Id,
        };
        ProcessingType = new ControlProgramProcessingTypeModel(program.ProcessingType.Name)
        {
            Id = program.ProcessingType.Id
        };
        Category = program.Category;
        // Department is optional: when the entity has none, Department stays null rather than
        // becoming an empty pair.
        if (program.Department != null)
        {
            Department = new IdNameModel
            {
                Id = program.Department.Id,
                Name = program.Department.Name
            };
        }
        Comment = program.Comment;
        Channel = program.Channel;
    }
}
