/*
 * Handles an active-tool event by looking up the equipment for the message's driver identifier,
 * then passing the message and that equipment to the tool-management event service.
 */
using Microsoft.Extensions.DependencyInjection;

using DORSANEX.Core.Pipeline.Messages;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core.EventHandlers.ActiveTool;

public class ActiveToolEventHandler : IMessageHandler<ActiveToolEventInfo>
{
	private readonly IToolManagementEventService toolManagementEventService;
	private readonly IEquipmentService equipmentService;

	public async Task HandleAsync(ActiveToolEventInfo message)
	{
		// The equipment lookup finishes before the tool-management call starts.
		await toolManagementEventService.HandleEventAsync(message, await equipmentService.GetEquipmentByDriverIdAsync(message.DriverIdentifier));
	}

	public ActiveToolEventHandler(IToolManagementEventService toolManagementEventService, IEquipmentService equipmentService)
	{
		this.toolManagementEventService = toolManagementEventService;
		this.equipmentService = equipmentService;
	}
}
