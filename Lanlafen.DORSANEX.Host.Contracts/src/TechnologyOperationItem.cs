/*
 * One technology operation within a stage, with its order, duration, type, category, input fields,
 * text and attachment flag.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class TechnologyOperationItem
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public TechnologyOperationType Type { get; set; }
    public double Duration { get; set; }
    public int Order { get; set; }
    public long StageId { get; set; }
    public DataInputTechnologyOperationInputField[] InputFields { get; set; }
    /// <summary>
    /// Starts as Undefined until a caller sets the category.
    /// </summary>
    public TechnologyOperationCategory Category { get; set; } = TechnologyOperationCategory.Undefined;
    public string Text { get; set; }
    public bool HasAttachments { get; set; }
}
