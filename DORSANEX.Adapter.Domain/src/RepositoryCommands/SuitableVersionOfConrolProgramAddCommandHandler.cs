/*
 * Executes the add of a suitable version. It loads the processing program record and the control
 * program version by the Ids in the DTO, adds the version to the record's
 * SuitableVersionsOfControlProgram collection, and returns a new Add command carrying a fresh DTO
 * built from the same version and record. The cache provider for this command prefetches that same
 * collection.
 */
using System;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Repository.CommandHandlers;
using DORSANEX.Core.Repository.Commands;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Domain.RepositoryCommands
{
    /// <summary>
    /// Provides repository command handler to create <see cref="SuitableVersionOfControlProgramDto"/>
    /// .
    /// </summary>
    public class SuitableVersionOfConrolProgramAddCommandHandler : RepositoryCommandHandler<Add<SuitableVersionOfControlProgramDto>>
    {
        private readonly IRepository<ProcessingProgramRecord> programRecordRepository;
        private readonly IRepository<VersionOfControlProgram> versionOfProgramRepository;

        /// <inheritdoc />
        public override Add<SuitableVersionOfControlProgramDto> Execute(Add<SuitableVersionOfControlProgramDto> command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
            var programRecord = programRecordRepository.Get(command.Dto.ProgramRecord.Id);
            var versionOfProgram = versionOfProgramRepository.Get(command.Dto.Version.Id);
            programRecord.SuitableVersionsOfControlProgram.Add(versionOfProgram);
            // The returned command wraps a new DTO rather than the incoming one; the DTO
            // constructor takes the version first, then the record.
            return new Add<SuitableVersionOfControlProgramDto>(new SuitableVersionOfControlProgramDto(command.Dto.Version, command.Dto.ProgramRecord));
        }

        public SuitableVersionOfConrolProgramAddCommandHandler(
            IRepository<ProcessingProgramRecord> programRecordRepository,
            IRepository<VersionOfControlProgram> versionOfProgramRepository)
        {
            this.programRecordRepository = programRecordRepository;
            this.versionOfProgramRepository = versionOfProgramRepository;
        }
    }
}
