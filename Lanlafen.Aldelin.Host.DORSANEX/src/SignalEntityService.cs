/*
 * Reads, saves, deletes and copies stored signal definitions through the ORM's Query API. After
 * each change it tells the signal update service, so the running signals follow the stored data.
 * Update both creates and edits, choosing by whether the id exists, and keeps signal names unique.
 * Copy builds a disabled duplicate with its time periods, time triggers, triggers and notification
 * handlers, then initializes it like a newly saved signal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Orm;
using System.Collections.Immutable;
using System.ComponentModel.DataAnnotations;
using DORSANEX.Core.DO.Exceptions;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Services;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SignalEntityService : ISignalEntityService
{
    private readonly ISignalUpdateService signalUpdateService;
    private readonly ILocalizationService localizer;

    public SignalEntityService(ISignalUpdateService signalUpdateService, ILocalizationService localizer)
    {
        this.signalUpdateService = signalUpdateService;
        this.localizer = localizer;
    }

    /// <summary>
    /// Returns null rather than throwing when no signal has the id. SingleOrDefault throws if more
    /// than one row matches.
    /// </summary>
    public SignalDto Get(long id)
    {
        var signalEntity = Query.All<SignalEntity>().SingleOrDefault(e => e.Id == id);

        if (signalEntity == null)
        {
            return null;
        }

        return new SignalDto(signalEntity);
    }

    /// <summary>
    /// Returns a deferred query ordered by tree text, which is not run until the caller enumerates
    /// it.
    /// </summary>
    public IEnumerable<SignalTreeViewModel> GetTree()
    {
        var query = Query.All<SignalEntity>()
            .Select(signal => new SignalTreeViewModel(signal))
            .OrderBy(signal => signal.Text);

        return query;
    }

    /// <summary>
    /// Upserts a signal: an unknown id creates a new entity and a known one is updated in place.
    /// The name check runs before either branch, so a clash aborts before anything changes.
    /// </summary>
    public SignalEntity Update(SignalDto signalDto)
    {
        var signalEntity = Query.All<SignalEntity>().SingleOrDefault(e => e.Id == signalDto.Id);

        var withSameName = Query.All<SignalEntity>()
            .Where(s => s.Name == signalDto.Name)
            .ToList();

        // A clash exists when two or more signals already hold the name, or when exactly one does
        // and it is not this signal. For example, saving signal 5 under a name held only by signal
        // 5 passes, while a name held by signal 7 throws.
        if (withSameName.Count > 1 ||
            (withSameName.Count == 1 && withSameName[0].Id != signalDto.Id))
        {
            throw new ArgumentException(Base.ResourceManager.GetString("signalWithSameNameAlreadyExists"));
        }

        // A new signal gets one default time period covering all day on every day of the week.
        if (signalEntity == null)
        {
            signalEntity = new SignalEntity(signalDto);

            signalEntity.TimePeriods.Add(new SignalTimePeriodEntity(new SignalTimePeriodDto
                                             {
                                                 SignalId = signalEntity.Id,
                                                 AllDay = true,
                                                 DaysOfWeek = (int)DaysOfWeek.AllWeek
                                             }));
        }
        else
            signalEntity.Update(signalDto);

        // Runs for both new and updated signals, so the update service sees the definition after
        // every save.
        signalUpdateService.InitializeSignal(signalEntity);
        return signalEntity;
    }

    /// <summary>
    /// Throws SignalNotFoundException for an unknown id. It returns the signal's name, which is
    /// read before Remove.
    /// </summary>
    public string Delete(long signalId)
    {
        var signal = Query.SingleOrDefault<SignalEntity>(signalId);

        if (signal == null)
            throw new SignalNotFoundException(signalId);

        var signalName = signal.Name;

        signal.Remove();

        // Here the running signal is removed by id after the entity is gone, whereas the
        // child-entity services reinitialize their signal instead.
        signalUpdateService.RemoveSignal(signalId);
        return signalName;
    }

    public void Copy(long id)
    {
        var signal = Query.SingleOrDefault<SignalEntity>(id);

        if (signal == null)
            throw new SignalNotFoundException(id);

        // The copy's name is "<name> - <translated copy noun>", with a suffix from the count of
        // signals whose names already start with that prefix. The first copy has no suffix (count
        // 0), the next gets "(1)" (count 1), then "(2)".
        var preName = $"{signal.Name} - {localizer.Translate("copyNoun")}";
        var count = Query.All<SignalEntity>().Count(x => x.Name.StartsWith(preName));

        // The copy starts disabled and keeps departments and equipment as ids only.
        var newSignalDto = new SignalDto
        {
            Departments = signal.Departments.Select(x => x.Id).ToArray(),
            LogToDatabase = signal.LogToDatabase,
            Name = preName + (count == 0 ? "" : $"({count})"),
            RepeatNotifications = signal.RepeatNotifications,
            RepeatTimeout = signal.RepeatTimeout,
            Description = signal.Description,
            Enabled = false,
            Equipment = signal.Equipment.Select(x => x.Id).ToArray()
        };

        var newSignal = new SignalEntity(newSignalDto);

        if (signal.TimePeriods.Any())
        {
            foreach (var timePeriod in signal.TimePeriods)
            {
                // Id is reset to 0 so the copy is a new row, and SignalId points at the new
                // signal; time triggers below follow the same pattern.
                var newTimePeriodDto = new SignalTimePeriodDto(timePeriod)
                {
                    Id = 0,
                    SignalId = newSignal.Id
                };
                newSignal.TimePeriods.Add(new SignalTimePeriodEntity(newTimePeriodDto));
            }
        }

        if (signal.TimeTriggers.Any())
        {
            foreach (var timeTrigger in signal.TimeTriggers)
            {
                var newTimeTriggerDto = new TimeTriggerDto(timeTrigger)
                {
                    Id = 0,
                    SignalId = newSignal.Id
                };
                newSignal.TimeTriggers.Add(new TimeTriggerEntity(newTimeTriggerDto));
            }
        }

        if (signal.Triggers.Any())
        {
            foreach (var trigger in signal.Triggers)
            {
                // Unlike time periods and time triggers, no SignalId is set here; the trigger is
                // attached only by adding it to newSignal.Triggers.
                var newTriggerDto = new SignalTriggerDto(trigger)
                {
                    Id = 0,
                };
                newSignal.Triggers.Add(new SignalTriggerEntity(newTriggerDto));
            }
        }

        if (signal.NotificationHandlers.Any())
        {
            foreach (var handler in signal.NotificationHandlers)
            {
                // Handlers are rebuilt field by field against the new signal. The same user
                // objects are added to the copy, while Excel report settings are copied into new
                // objects.
                var newHandler = new NotificationSignalHandler(newSignal)
                {
                    Name = handler.Name,
                    Description = handler.Description,
                    MessageTemplate = handler.MessageTemplate,
                    TransportType = handler.TransportType
                };
                newHandler.Users.AddRange(handler.Users);
                if (handler.ExcelReportSettings?.Any() == true)
                {
                    newHandler.ExcelReportSettings.AddRange(handler.ExcelReportSettings.Select(x =>
                        new ExcelNotificationReportSettings
                        {
                            Period = x.Period,
                            Count = x.Count,
                            EndTime = x.EndTime,
                            TemplateSettings = x.TemplateSettings,
                            ReportTemplateId = x.ReportTemplateId,
                        }));
                }

                newSignal.NotificationHandlers.Add(newHandler);
            } 
        }

        // Same step Update takes after a save, run once the copy is fully assembled.
        signalUpdateService.InitializeSignal(newSignal);
    }
}
