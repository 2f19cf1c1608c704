/*
 * Turns a stored trigger definition into a runtime SignalTrigger bound to one driver, giving it a
 * logger, the rule suitability checker and the time provider.
 */
using System;
using Microsoft.Extensions.Logging;
using DORSANEX.Core.Services;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SignalTriggerFactory : ISignalTriggerFactory
{
    private readonly ILoggerFactory loggerFactory;
    private readonly IRuleSuitabilityChecker ruleSuitabilityChecker;
    private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;

    public SignalTriggerFactory(ILoggerFactory loggerFactory, IRuleSuitabilityChecker ruleSuitabilityChecker, IDateTimeOffsetProvider dateTimeOffsetProvider)
    {
        this.loggerFactory = loggerFactory;
        this.ruleSuitabilityChecker = ruleSuitabilityChecker;
        this.dateTimeOffsetProvider = dateTimeOffsetProvider;
    }

    /// <summary>
    /// A fresh RuleGroup is built from the entity's rule group on each call, so triggers created
    /// for different drivers get separate RuleGroup instances.
    /// </summary>
    public SignalTrigger Create(Guid driverIdentifier, SignalTriggerEntity signalTriggerEntity)
    {
        return new SignalTrigger(driverIdentifier,
                                 signalTriggerEntity.Id,
                                 signalTriggerEntity.Name,
                                 new RuleGroup(signalTriggerEntity.RuleGroup),
                                 signalTriggerEntity.Timeout,
                                 loggerFactory.CreateLogger<SignalTrigger>(),
                                 ruleSuitabilityChecker,
                                 dateTimeOffsetProvider);
    }
}
