/*
 * Builds runtime DriverSignal objects from stored SignalEntity data for one driver. Each of the
 * entity's triggers becomes a runtime trigger through the injected trigger factory, and the new
 * signal gets its own logger and the shared time provider.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using DORSANEX.Core.Services;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DriverSignalFactory : IDriverSignalFactory
    {
        private readonly ILoggerFactory loggerFactory;
        private readonly ISignalTriggerFactory signalTriggerFactory;
        private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;

        public DriverSignalFactory(ILoggerFactory loggerFactory, ISignalTriggerFactory signalTriggerFactory, IDateTimeOffsetProvider dateTimeOffsetProvider)
        {
            this.loggerFactory = loggerFactory;
            this.signalTriggerFactory = signalTriggerFactory;
            this.dateTimeOffsetProvider = dateTimeOffsetProvider;
        }

        /// <summary>
        /// ToArray materializes the triggers, so the trigger factory runs once per trigger here
        /// rather than each time the signal enumerates them. An entity with no triggers yields an
        /// empty array.
        /// </summary>
        public DriverSignal Create(Guid driverIdentifier, SignalEntity signalEntity)
        {
            return new DriverSignal(driverIdentifier,
                                    signalEntity.RepeatTimeout,
                                    signalEntity.Triggers
                                                .Select(trigger => signalTriggerFactory.Create(driverIdentifier, trigger))
                                                .ToArray(),
                                    loggerFactory.CreateLogger<DriverSignal>(),
                                    dateTimeOffsetProvider);
        }
    }
}
