/*
 * Binds MachineStateTypeValue to the SwitchedOff machine state under the name "switchedOffTime",
 * at source order 130.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 130)]
    internal class SwitchedOffTimeValue : MachineStateTypeValue
    {
        public SwitchedOffTimeValue()
            : base(MachineStateType.SwitchedOff, "switchedOffTime")
        {
        }
    }
}
