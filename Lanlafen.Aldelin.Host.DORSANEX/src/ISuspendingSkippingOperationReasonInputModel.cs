/*
 * Input for an operation suspend or skip reason, where SortOrder is optional here but required in
 * the read model.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ISuspendingSkippingOperationReasonInputModel: IIdContainer, IExtraFieldsModel
    {
        string Code { get; set; }
        string Name { get; set; }
        string Color { get; set; }
        bool IsAdditionalTime { get; set; }
        int? SortOrder { get; set; }
    }
}
