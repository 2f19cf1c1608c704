/*
 * Reads, saves and deletes a signal's rule-based triggers. A save checks the rule group's format
 * and that the trigger name is unique within its signal. Each save or delete then reinitializes
 * the owning signal through the signal update service.
 */
using System.Linq;
using System.ComponentModel.DataAnnotations;
using DORSANEX.Core.DO.Exceptions;
using DORSANEX.Core.Localization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SignalTriggerEntityService : ISignalTriggerEntityService
{
    private readonly ISignalUpdateService signalUpdateService;
    private readonly ILocalizationService localizer;
    private readonly ILocalizationService<LocalizationResources> controllerLocalizer;

    public SignalTriggerEntityService(ISignalUpdateService signalUpdateService, ILocalizationService localizer, ILocalizationService<LocalizationResources> controllerLocalizer)
    {
        this.signalUpdateService = signalUpdateService;
        this.localizer = localizer;
        this.controllerLocalizer = controllerLocalizer;
    }

    public SignalTriggerDto Get(long id)
    {
        // The rule group is loaded together with the trigger; a missing id returns null.
        var signalTriggerEntity = Query.All<SignalTriggerEntity>().Prefetch(el => el.RuleGroup).SingleOrDefault(e => e.Id == id);

        if (signalTriggerEntity == null)
        {
            return null;
        }

        return new SignalTriggerDto(signalTriggerEntity);

    }

    public SignalTriggerEntity Update(SignalTriggerDto dto)
    {
        // The rule format is checked first, before any lookup, so an invalid rule group is
        // rejected for both new and existing triggers.
        if (!dto.RuleGroup.IsValid())
        {
            throw new ValidationException(localizer.Translate("wrongRuleFormat"));
        }

        var signalTriggerEntity = Query.All<SignalTriggerEntity>().SingleOrDefault(e => e.Id == dto.Id);

        // New triggers always get the name check, but existing ones only when renamed, so
        // re-saving under the same name does not clash with itself.
        if (signalTriggerEntity == null)
        {
            ValidateName(dto);
                
            var signalEntity = Query.All<SignalEntity>().Single(se => se.Id == dto.SignalId);
                
            signalTriggerEntity = new SignalTriggerEntity(dto);
            signalEntity.Triggers.Add(signalTriggerEntity);
        }
        else
        {
            if (dto.Name != signalTriggerEntity.Name)
            {
                ValidateName(dto);
            }

            signalTriggerEntity.Update(dto);
        }

        signalUpdateService.InitializeSignal(signalTriggerEntity.SignalEntity);
        return signalTriggerEntity;
    }

    public string Delete(long id)
    {
        var signalTriggerEntity = Query.SingleOrDefault<SignalTriggerEntity>(id);

        if (signalTriggerEntity == null)
        {
            throw new EntityNotFoundException<SignalTriggerEntity>(id);
        }

        // The name and owning signal are read before Remove; the name is returned to the caller.
        string result = signalTriggerEntity.Name;
        var signalEntity = signalTriggerEntity.SignalEntity;
        signalTriggerEntity.Remove();

        signalUpdateService.InitializeSignal(signalEntity);

        return result;
    }

    /// <summary>
    /// Names must be unique per signal only, so two different signals may each have a trigger named
    /// X. The check runs against stored rows before the new or renamed trigger is saved.
    /// </summary>
    private void ValidateName(SignalTriggerDto dto)
    {
        var triggerWithSameNameExists = Query.All<SignalTriggerEntity>()
            .Where(x => x.SignalEntity.Id == dto.SignalId)
            .Any(e => e.Name == dto.Name);

        if (triggerWithSameNameExists)
        {
            throw new ValidationException(controllerLocalizer.Translate("signalTriggerWithNameXAlreadyExists", dto.Name));
        }
    }
}
