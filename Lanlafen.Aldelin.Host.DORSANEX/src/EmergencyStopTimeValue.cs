/*
 * Binds MachineStateTypeValue to the EmergencyStop machine state under the name
 * "emergencyStopTime", at source order 120.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 120)]
    internal class EmergencyStopTimeValue : MachineStateTypeValue
    {
        public EmergencyStopTimeValue()
            : base(MachineStateType.EmergencyStop, "emergencyStopTime")
        {
        }
    }
}
