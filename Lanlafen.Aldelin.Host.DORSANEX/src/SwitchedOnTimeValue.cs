/*
 * Binds MachineStateTypeValue to the SwitchedOn machine state under the name "switchedOnTime", at
 * source order 140.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 140)]
    internal class SwitchedOnTimeValue : MachineStateTypeValue
    {
        public SwitchedOnTimeValue()
            : base(MachineStateType.SwitchedOn, "switchedOnTime")
        {
        }
    }
}
