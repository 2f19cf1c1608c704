/*
 * Seeds the schedule reference books: predefined shift names, shift break names, and schedule
 * templates built from both. Each table is seeded only while it is empty, and templates only when
 * both name tables were filled in the same OnInitialize call, because template shifts and breaks
 * look up their names by Guid among those rows.
 */
using DORSANEX.Core.Localization;
using Microsoft.Extensions.Localization;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[DataInitializer("Schedule2ReferenceBooks")]
public class Schedule2ReferenceBooksInitializer(ILocalizationService<LocalizationResources> localization) : IDataInitializer
{
    private readonly ILocalizationService<LocalizationResources> localization = localization;

    private bool CreateShiftNames()
    {
        // An existing shift name leaves the table alone, and returning false stops template
        // seeding.
        if (Query.All<ShiftName>().Any())
            return false;
        foreach (var model in PredefinedShiftNames.PredefinedModels)
            new ShiftName { Guid = model.Guid, Color = model.Color }.SetLocalizableField(x => x.Name, model.Name);
        return true;
    }

    private bool CreateShiftBreakNames()
    {
        if (Query.All<ShiftBreakName>().Any())
            return false;
        // Break names are translated from a localization key, unlike shift names, which take the
        // model's localizable value.
        foreach (var breakModel in PredefinedShiftBreakNames.PredefinedShiftBreakModels)
            _ = new ShiftBreakName(breakModel.Guid, breakModel.Color, localization.Translate(breakModel.LocalizationKey));

        return true;
    }

    private void CreateScheduleTemplates()
    {
        if (Query.All<ScheduleTemplate>().Any())
            return;
        // ToDictionary throws on a duplicate Guid, and the indexers below throw for a Guid missing
        // from these tables.
        var shiftDictionary = Query.All<ShiftName>().ToDictionary(shift => shift.Guid, shift => shift);
        var breakDictionary = Query.All<ShiftBreakName>().ToDictionary(b => b.Guid, x => x);
        foreach (var template in PredefinedScheduleTemplates.PredefinedModels)
        {
            var newTemplate = new ScheduleTemplate { DaysCount = template.DaysCount }
                .SetLocalizableField(x => x.Name, template.Name);
            foreach (var shift in template.Shifts.OrderBy(shift => shift.Start))
            {
                // Break times are stored as milliseconds, so a break starting at 2 h is stored as
                // 7,200,000.
                var breaks = shift.Breaks.Select(x => new ScheduleTemplateShiftBreakModel
                {
                    Start = x.Start.TotalMilliseconds,
                    End = x.End.TotalMilliseconds,
                    ShiftBreakNameId = breakDictionary[x.ShiftBreakNameGuid].Id,
                    ShiftBreakName = breakDictionary[x.ShiftBreakNameGuid].Name
                });
                _ = new ScheduleTemplateShift(newTemplate, shiftDictionary[shift.ShiftGuid], shift.Start, shift.End, breaks);
            }
        }

    }

    public void OnInitialize()
    {
        var shiftNamesCreated = CreateShiftNames();
        var shiftBreaksCreated = CreateShiftBreakNames();
        if (shiftNamesCreated && shiftBreaksCreated)
            CreateScheduleTemplates();
    }

    public void OnStart()
    {
    }
}
