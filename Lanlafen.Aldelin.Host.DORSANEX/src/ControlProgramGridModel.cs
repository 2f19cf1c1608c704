/*
 * Flat grid row for a control program, with the related types and department spread into id and
 * name columns, plus extra-field values reached by string key.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramGridModel : IExtraFieldOwner
{
    public long Id { get; set; }
    public string Name { get; set; }
    public long ProgramTypeId { get; set; }
    public string ProgramTypeName { get; set; }
    public long ProcessingTypeId { get; set; }
    public string ProcessingTypeName { get; set; }
    public string Category { get; set; }
    public long? DepartmentId { get; set; }
    public string DepartmentName { get; set; }
    public string Comment { get; set; }
    public int? Channel { get; set; }
    
    /// <summary>
    /// Forwards reads and writes to ExtraFields, which is created with the object and cannot be
    /// replaced, so the indexer never meets a null container.
    /// </summary>
    public object this[string index]
    {
        get => ExtraFields[index];
        set => ExtraFields[index] = value;
    }
    
    public ExtraFieldsContainer ExtraFields { get; } = new();
}
