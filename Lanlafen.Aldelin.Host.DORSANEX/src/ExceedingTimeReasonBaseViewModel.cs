using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Overtime reason fields without the extra fields; ExceedingTimeReasonViewModel adds them.
/// </summary>
public class ExceedingTimeReasonBaseViewModel : IIdContainer, IExceedingTimeReasonModel, IModelWithId
{
    public long Id { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public string Color { get; set; }
    public bool IsAdditionalTime { get; set; }
    public int SortOrder { get; set; }
}
