/*
 * One interval during which a work center was in a given machine state. All six properties are
 * required, so object initializers must set every one of them.
 */
using System;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class WorkCenterStateItem
    {
        public required long WorkCenterId { get; set; }

        public required string WorkCenterName { get; set; }

        public required string WorkCenterInventoryNumber { get; set; }

        public required MachineStateType WorkCenterState { get; set; }

        public required DateTimeOffset Start { get; set; }

        public required DateTimeOffset End { get; set; }
    }
}
