/*
 * Turns a processing-program record and the event state into repository commands.
 */
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Repository.Commands;

namespace DORSANEX.Adapter.Core.EventHandlers.Program
{
	public interface IFillAssesmentTime
	{
		IEnumerable<IRepositoryCommand> Execute(ProcessingProgramRecordDto record, ProcessingProgramEventState state);
	}
}
