/*
 * Seeds the predefined schedule templates once. If any ScheduleTemplate already exists, nothing is
 * done. Otherwise each predefined model becomes a template with a localized name, and its
 * intervals are linked to ShiftName records by Guid. Every ShiftGuid the models use must already
 * exist as a ShiftName; if one does not, the dictionary lookup throws KeyNotFoundException.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Lanlafen.Orm;
using DORSANEX.Core.Localization;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[DataInitializer("ScheduleTemplates")]
public class ScheduleTemplatesInitializer : IDataInitializer
{
    private void InitializeData()
    {
        // One existing template, whatever its origin, is enough to skip seeding entirely.
        // Templates are never topped up.
        var anyScheduleTemplates = Query<ScheduleTemplate>.All.Any();
        if (anyScheduleTemplates)
            return;

        foreach (var values in PredefinedScheduleTemplates.PredefinedModels)
        {
            var scheduleTemplate = new ScheduleTemplate { TemplateType = values.TemplateType }
                .SetLocalizableField(x => x.Name, values.Name);
            // The Guid-to-ShiftName map is built again for each template. ToDictionary throws if
            // two ShiftName records share a Guid.
            var shiftNameByGuid = Query<ShiftName>.All.ToDictionary(shift => shift.Guid, shift => shift);
            // Intervals are created in ascending Start order, whatever their order in the model.
            foreach (var intervalValues in values.Intervals.OrderBy(interval => interval.Start))
            {
                _ = new ScheduleTemplateInterval(scheduleTemplate)
                {
                    Shift = shiftNameByGuid[intervalValues.ShiftGuid],
                    Start = intervalValues.Start,
                    End = intervalValues.End
                };
            }
        }
    }

    /// <summary>
    /// All seeding happens on initialization. OnStart does nothing.
    /// </summary>
    public void OnInitialize()
    {
        InitializeData();
    }

    public void OnStart()
    {
    }
}
