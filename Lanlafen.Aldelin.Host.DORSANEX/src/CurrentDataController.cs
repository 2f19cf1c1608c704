/*
 * Returns the latest event of a requested type for a piece of equipment. The equipment data
 * service first confirms the equipment is available and supplies its driver identifier. The event
 * source's previous events are then filtered to that driver and to the event type. The typed
 * endpoints call GetLastEvent and cast its result to the matching event class.
 */
using DORSANEX.Adapter.Contracts;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Linq;
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class CurrentDataController : Controller
    {
        private readonly IEventSource eventSource;
        private readonly IEquipmentDataService equipmentDataService;

        [HttpGet("getLastEvent/{equipmentId}/{eventInfoType}")]
        public EventInfo GetLastEvent(long equipmentId, EventInfoType eventInfoType)
        {
            // Unavailable equipment returns null without querying the event source.
            if (equipmentDataService.TryGetAvailableEquipment(equipmentId, out EquipmentMainChannelModel equipment))
            {
                // This takes the last matching element in the order PreviousEventsOf yields, or
                // null when none matches.
                return eventSource.PreviousEventsOf<EventInfo>()
                        .WithDriverId(equipment.DriverIdentifier)
                        .LastOrDefault(x => x.EventInfoType == eventInfoType);
            }

            return null;
        }

        [HttpGet("getLastMachineState/{equipmentId}")]
        public MachineStateEventInfo GetLastMachineState(long equipmentId)
        {
            // A null result stays null through this reference cast. A non-null event of the
            // MachineState type must be a MachineStateEventInfo.
            return (MachineStateEventInfo)GetLastEvent(equipmentId, EventInfoType.MachineState);
        }

        [HttpGet("getLastMachineMode/{equipmentId}")]
        public MachineModeEventInfo GetLastMachineMode(long equipmentId)
        {
            return (MachineModeEventInfo)GetLastEvent(equipmentId, EventInfoType.MachineMode);
        }

        [HttpGet("getLastNcProgram/{equipmentId}")]
        public NCProgramEventInfo GetLastNcProgram(long equipmentId)
        {
            return (NCProgramEventInfo)GetLastEvent(equipmentId, EventInfoType.NCProgram);
        }

        public CurrentDataController(IEventSource eventSource, IEquipmentDataService equipmentDataService)
        {
            this.eventSource = eventSource;
            this.equipmentDataService = equipmentDataService;
        }
    }
}
