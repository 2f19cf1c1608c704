/*
 * Maps a signal trigger entity into a DTO, including its nested rule tree. Its work centers are
 * taken from the owning signal's equipment, not from the trigger itself.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using System;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SignalTriggerDto
{
    public long SignalId { get; set; }
    public long Id { get; set; }
    public string Name { get; set; }
    public TimeSpan Timeout { get; set; }
    public RuleGroupDto RuleGroup { get; set; }
    public IdNameModel[] WorkCenters { get; set; }

    public SignalTriggerDto()
    {
    }

    public SignalTriggerDto(SignalTriggerEntity signalTriggerEntity)
    {
        SignalId = signalTriggerEntity.SignalEntity.Id;
        Id = signalTriggerEntity.Id;
        Name = signalTriggerEntity.Name;
        Timeout = signalTriggerEntity.Timeout;
        WorkCenters = signalTriggerEntity.SignalEntity.Equipment.Select(workCenter => new IdNameModel { Id = workCenter.Id, Name = workCenter.Name }).ToArray();
        // A trigger with no rule group keeps RuleGroup null.
        if (signalTriggerEntity.RuleGroup is not null)
            RuleGroup = new RuleGroupDto(signalTriggerEntity.RuleGroup);
    }
}
