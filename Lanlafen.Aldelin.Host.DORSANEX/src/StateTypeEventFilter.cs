/*
 * Event log filter by machine state types, with an option to also build previous-period data.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class StateTypeEventFilter : EventLogBaseFilter
    {
        public List<MachineStateType> StateTypes { get; set; } = [];

        public bool BuildPrevPeriodData { get; set; }
    }
}
