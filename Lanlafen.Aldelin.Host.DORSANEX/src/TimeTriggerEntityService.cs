/*
 * Reads, saves and deletes a signal's time triggers. A save first runs the DTO's own validity
 * test, and each save or delete reinitializes the owning signal through the signal update service.
 */
using System.Linq;
using System.ComponentModel.DataAnnotations;
using Lanlafen.Orm;
using DORSANEX.Core.DO.Exceptions;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class TimeTriggerEntityService : ITimeTriggerEntityService
{
    private readonly ISignalUpdateService signalUpdateService;
    private readonly global::DORSANEX.Core.Localization.ILocalizationService localizer;

    public TimeTriggerEntityService(ISignalUpdateService signalUpdateService, global::DORSANEX.Core.Localization.ILocalizationService localizer)
    {
        this.signalUpdateService = signalUpdateService;
        this.localizer = localizer;
    }
        
    /// <summary>
    /// A missing id returns null here, while Delete throws for a missing id.
    /// </summary>
    public TimeTriggerDto Get(long id)
    {
        var timeTriggerEntity = Query.All<TimeTriggerEntity>().SingleOrDefault(e => e.Id == id);

        if (timeTriggerEntity == null)
        {
            return null;
        }

        return new TimeTriggerDto(timeTriggerEntity);
    }

    public TimeTriggerEntity Update(TimeTriggerDto dto)
    {
        // Validation runs before any lookup, and any failure of dto.IsValid is reported with the
        // single interval-too-long message.
        if (!dto.IsValid())
        {
            throw new ValidationException(localizer.Translate("intervalIsTooLong"));
        }

        var timeTriggerEntity = Query.All<TimeTriggerEntity>().SingleOrDefault(e => e.Id == dto.Id);

        // With no stored row, the DTO is treated as new and attached to the signal named by
        // dto.SignalId; Single throws if that signal does not exist.
        if (timeTriggerEntity == null)
        {
            var signalEntity = Query.All<SignalEntity>().Single(se => se.Id == dto.SignalId);

            timeTriggerEntity = new TimeTriggerEntity(dto);
            signalEntity.TimeTriggers.Add(timeTriggerEntity);
        }
        else
        {
            timeTriggerEntity.Update(dto);
        }

        signalUpdateService.InitializeSignal(timeTriggerEntity.SignalEntity);
        return timeTriggerEntity;
    }

    public string Delete(long id)
    {
        var timeTriggerEntity = Query.SingleOrDefault<TimeTriggerEntity>(id);

        if (timeTriggerEntity == null)
        {
            throw new EntityNotFoundException<TimeTriggerEntity>(id);
        }

        // The name and owner are captured before Remove, and the name is returned after the signal
        // is reinitialized.
        string result = timeTriggerEntity.Name;
        var signalEntity = timeTriggerEntity.SignalEntity;
        timeTriggerEntity.Remove();

        signalUpdateService.InitializeSignal(signalEntity);

        return result;
    }
}
