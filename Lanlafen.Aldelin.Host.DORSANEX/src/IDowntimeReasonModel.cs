/*
 * Declares the downtime reason view shape with an id. Unlike the input model, SortOrder is a
 * non-nullable int and the type appears as a nested view model instead of an id.
 */
using System.ComponentModel.DataAnnotations;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDowntimeReasonModel : IModelWithId
    {
        string Name { get; set; }

        string Color { get; set; }

        DowntimeCategory ReasonCategory { get; set; }

        SystemDefinedReasonOfDowntime? SystemDefinedReasonOfDowntime { get; set; }

        bool AllowSetInAnalytics { get; set; }

        bool AllowSetInOperator { get; set; }

        bool IsImportant { get; set; }

        int SortOrder { get; set; }

        DowntimeReasonTypeViewModel ReasonType { get; set; }
    }
}
