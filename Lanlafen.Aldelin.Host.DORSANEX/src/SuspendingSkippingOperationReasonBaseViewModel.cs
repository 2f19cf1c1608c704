using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Fields of a reason for suspending or skipping an operation, without the extra fields;
/// SuspendingSkippingOperationReasonViewModel adds them.
/// </summary>
public class SuspendingSkippingOperationReasonBaseViewModel : IIdContainer, ISuspendingSkippingOperationReasonModel, IModelWithId
{
    public long Id { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public string Color { get; set; }
    public bool IsAdditionalTime { get; set; }
    public int SortOrder { get; set; }
}
