/*
 * Routes magazine and magazine-place events to the tool management event service. Each handler
 * first awaits the equipment lookup by the message's driver identifier, then passes the message
 * and that equipment to the service.
 */
using DORSANEX.Core.Pipeline.Messages;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core.EventHandlers.MagazinePlace
{

    public class MagazinePlaceEventHandler :
      IMessageHandler<MagazinePlaceEventInfo>,
      IMessageHandler<MagazineEventInfo>
    {
        private readonly IToolManagementEventService toolManagementEventService;
        private readonly IEquipmentService equipmentService;

        public async Task HandleAsync(MagazinePlaceEventInfo message)
        {
            await toolManagementEventService.HandleEventAsync(message, await equipmentService.GetEquipmentByDriverIdAsync(message.DriverIdentifier));
        }

        public async Task HandleAsync(MagazineEventInfo message)
        {
            await toolManagementEventService.HandleEventAsync(message, await equipmentService.GetEquipmentByDriverIdAsync(message.DriverIdentifier));
        }

        /// <summary>
        /// Both handlers share these two services for every message they receive.
        /// </summary>
        public MagazinePlaceEventHandler(IToolManagementEventService toolManagementEventService, IEquipmentService equipmentService)
        {
            this.toolManagementEventService = toolManagementEventService;
            this.equipmentService = equipmentService;
        }
    }
}
