/*
 * Declares editable downtime reason input with an id container and extra fields. It refers to its
 * type by ReasonTypeId rather than a nested model, and both its SortOrder and its system-defined
 * reason are nullable.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDowntimeReasonInputModel : IIdContainer, IExtraFieldsModel
    {
        string Name { get; set; }

        string Color { get; set; }

        DowntimeCategory ReasonCategory { get; set; }

        long ReasonTypeId { get; set; }

        SystemDefinedReasonOfDowntime? SystemDefinedReasonOfDowntime { get; set; }

        bool AllowSetInAnalytics { get; set; }

        bool AllowSetInOperator { get; set; }

        bool IsImportant { get; set; }

        int? SortOrder { get; set; }
    }
}
