/*
 * Creates runtime Signal objects from stored SignalEntity data, passing each one the driver-signal
 * factory and equipment mapper it needs plus a logger made for the Signal type.
 */
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SignalFactory : ISignalFactory
    {
        private readonly IEquipmentMapper equipmentMapper;
        private readonly ILoggerFactory loggerFactory;
        private readonly IDriverSignalFactory driverSignalFactory;

        public SignalFactory(IEquipmentMapper equipmentMapper, ILoggerFactory loggerFactory, IDriverSignalFactory driverSignalFactory)
        {
            this.equipmentMapper = equipmentMapper;
            this.loggerFactory = loggerFactory;
            this.driverSignalFactory = driverSignalFactory;
        }

        /// <summary>
        /// A new Signal is built on every call; nothing is cached.
        /// </summary>
        public Signal Create(SignalEntity signalEntity)
        {
            return new Signal(signalEntity, driverSignalFactory, equipmentMapper, loggerFactory.CreateLogger<Signal>());
        }
    }
}
