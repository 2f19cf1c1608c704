/*
 * Binds MachineStateTypeValue to the Adjustment machine state under the name "adjustmentTime", at
 * source order 110.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 110)]
    internal class AdjustmentTimeValue : MachineStateTypeValue
    {
        public AdjustmentTimeValue()
            : base(MachineStateType.Adjustment, "adjustmentTime")
        {
        }
    }
}
