/*
 * Holds a work center's machine state and one ChannelState per integer channel key, starting with
 * an empty dictionary.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation
{
    public class WorkCenterState
    {
        public MachineStateType? MachineStateType { get; set; }

        public Dictionary<int, ChannelState> ChannelStates { get; set; } = new ();
    }
}
