/*
 * Applies a metatag command to one processing program record. It finds the record by id in the
 * state's current programs, then in its previous programs, then in the repository, and yields one
 * update command that overwrites the record's three tags and three version references. Handle is
 * an iterator, so the lookup runs only when the sequence returned by HandleAsync is enumerated,
 * not when the task completes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Repository.Commands;
using System.Linq;

namespace DORSANEX.Adapter.Core.EventHandlers.Program.Metatags
{
	public class AddMetatagToProgramRecord : IMessageHandler<AddMetatagToProgramRecordCommand, IEnumerable<IRepositoryCommand>, ProcessingProgramEventState>
    {
        private readonly IRepository<ProcessingProgramRecordDto> repository;
        
        public AddMetatagToProgramRecord(IRepository<ProcessingProgramRecordDto> repository)
        {
            this.repository = repository;
        }
        
        private IEnumerable<IRepositoryCommand> Handle(AddMetatagToProgramRecordCommand message, ProcessingProgramEventState state)
        {
            // Searching the state first reuses a record already held there before falling back to
            // a repository load; the match is on record Id, not on the dictionary key.
            var programRecord = state.CurrentPrograms.Values.FirstOrDefault(x => x.Id == message.ProgramRecordId);
            if (programRecord is null) programRecord = state.PreviousPrograms.Values.FirstOrDefault(x => x.Id == message.ProgramRecordId);
            if (programRecord is null) programRecord = repository.Get(message.ProgramRecordId);

			yield return RepositoryCommands.Update(programRecord, record =>
			{
				record.ControlProgramTag = message.ControlProgramTag;
				record.ProductTag = message.ProductTag;
				record.TechnologyTag = message.TechnologyTag;

				// A null version id yields a null reference, so leaving an id unset clears that
				// version on the record rather than keeping the old one.
				record.ProgramVersion = CreateEntityReference(message.ProgramVersionId);
				record.ProductVersion = CreateEntityReference(message.ProductVersionId);
				record.TechnologyVersion = CreateEntityReference(message.TechnologyVersionId);
			});
		}

		public Task<IEnumerable<IRepositoryCommand>> HandleAsync(AddMetatagToProgramRecordCommand message, ProcessingProgramEventState state)
		{
			return Task.FromResult(Handle(message, state));
		}

		private EntityReference CreateEntityReference(long? id)
		{
			if (!id.HasValue)
				return null;

			return new EntityReference(id.Value);
		}
	}
}
