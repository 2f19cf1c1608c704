/*
 * Handles each CloseEquipmentState message by passing its Dto to the autoclassification service,
 * then returns an already completed task, since that call runs synchronously.
 */
using System;
using System.Threading.Tasks;
using DORSANEX.Core.Pipeline.Messages;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core.EventHandlers.MachineState;

public class AutoclassifyDowntimeByEquipmentState(IAutoclassificationService autoclassificationService)  
	: IMessageHandler<CloseEquipmentState>
{
	private readonly IAutoclassificationService autoclassificationService = autoclassificationService;

	public Task HandleAsync(CloseEquipmentState message)
	{
		// A null message is rejected here, before Dto is read from it.
		if (message is null)
			throw new ArgumentNullException(nameof(message));
		
		autoclassificationService.HandleEquipmentStateChanged(message.Dto);
		
		return Task.CompletedTask;
	}
}
