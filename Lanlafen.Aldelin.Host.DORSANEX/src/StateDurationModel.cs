/*
 * Pairs a machine state type with a numeric duration and is the base for StatePeriodDurationModel.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class StateDurationModel
    {
        public MachineStateType StateType { get; set; }
        public double Duration { get; set; }
    }
}
