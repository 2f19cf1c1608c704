/*
 * Handles a processing program record item by loading its owning program record as a model from
 * the service and reloading that entity in the context's cache. A null message gives a faulted
 * task instead of a thrown exception.
 */
using System;
using System.Threading.Tasks;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Pipeline.Messages;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core.EventHandlers.Program;

public class ReloadProcessingProgramRecordCache : IMessageHandler<ProcessingProgramRecordItemDto>
{
	private readonly IProcessingProgramRecordService service;
	private readonly IProcessingProgramRecordContext context;

	public Task HandleAsync(ProcessingProgramRecordItemDto message)
	{
		if (message is null)
			return Task.FromException(new ArgumentNullException(nameof(message)));

		var record = service.Get<ProcessingProgramRecordModel>(message.OwningProcessingProgram.Id);

		context.ReloadCacheModelEntity(record);
		
		return Task.CompletedTask;
	}

	public ReloadProcessingProgramRecordCache(IProcessingProgramRecordService service, IProcessingProgramRecordContext context)
	{
		this.service = service;
		this.context = context;
	}
}
