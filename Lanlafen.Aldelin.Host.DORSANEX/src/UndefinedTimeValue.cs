/*
 * Binds MachineStateTypeValue to the Undefined machine state under the name "undefinedTime", at
 * source order 150.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 150)]
    internal class UndefinedTimeValue : MachineStateTypeValue
    {
        public UndefinedTimeValue()
            : base(MachineStateType.Undefined, "undefinedTime")
        {
        }
    }
}
