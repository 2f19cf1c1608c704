/*
 * Maps download program records to and from their DTOs in both directions. Going to the entity,
 * plain values are copied across under differing property names. The error data, program data and
 * processing record are instead fetched by Id from repositories given to the constructor. Going to
 * the DTO, those three references are converted with SetByMap rather than looked up.
 */
using DORSANEX.Adapter.Dto;
using DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;
using DORSANEX.Core.Repository;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Domain.Maps
{
    public class DownloadProgramRecordMapSetup : MapSetup<DownloadProgramRecord, DownloadProgramRecordDto>
    {
        /// <summary>
        /// These repositories are read only inside the entity-mapping lambdas, so lookups happen
        /// when a DTO is mapped.
        /// </summary>
        private readonly IRepository<DownloadProgramErrorData>  errorRepo;
        private readonly IRepository<DownloadProgramData>       dataRepo;
        private readonly IRepository<ProcessingProgramRecord>   programRecordRepo;

        public override PropertiesMap<DownloadProgramRecord, DownloadProgramRecordDto> GetEntityPropertiesMapping()
        {
            // A null reference on the DTO yields default. Otherwise only its nested Id is read and
            // the full entity comes from the repository, so any other nested DTO fields are
            // ignored. The record's own Id is not set in this direction.
            return PropertiesMapBuilder()
                .Set(x => x.ChannelId,                  x => x.Channel)
                .Set(x => x.ProgramTextCheckResult,     x => x.CheckResult)
                .Set(x => x.DriverIdentifier,           x => x.DriverId)
                .Set(x => x.ErrorData,                  x => x.ErrorData == null ? default : this.errorRepo.Get(x.ErrorData.Id))
                .Set(x => x.DriverStateIdentifier,      x => x.EventId)
                .Set(x => x.ProcessingProgramRecord,    x => x.ProcessingProgramRecord == null ? default : this.programRecordRepo.Get(x.ProcessingProgramRecord.Id))
                .Set(x => x.ProgramData,                x => x.ProgramData == null ? default : this.dataRepo.Get(x.ProgramData.Id))
                .Set(x => x.ProgramName,                x => x.ProgramName)
                .Set(x => x.Timestamp,                  x => x.Timestamp)
                .Build();
        }

        public override DtoPropertiesMap<DownloadProgramRecordDto, DownloadProgramRecord> GetMappingToDto()
        {
            // Unlike the entity direction, Id is copied here. The boolean passed to SetByMap is
            // true for error and program data but false for the processing record.
            return new DtoPropertiesMapBuilder<DownloadProgramRecordDto, DownloadProgramRecord>()
                .Set(x => x.Id,                         x => x.Id)
                .Set(x => x.Channel,                    x => x.ChannelId)
                .Set(x => x.CheckResult,                x => x.ProgramTextCheckResult)
                .Set(x => x.DriverId,                   x => x.DriverIdentifier)
                .Set(x => x.EventId,                    x => x.DriverStateIdentifier)
                .Set(x => x.ProgramName,                x => x.ProgramName)
                .Set(x => x.Timestamp,                  x => x.Timestamp)
                .SetByMap(x => x.ErrorData,             x => x.ErrorData, true)
                .SetByMap(x => x.ProgramData,           x => x.ProgramData, true)
                .SetByMap(x => x.ProcessingProgramRecord, x => x.ProcessingProgramRecord, false)
                .Build();
        }

        /// <summary>
        /// A repository is only called when the DTO carries the matching reference.
        /// </summary>
        public DownloadProgramRecordMapSetup(IRepository<DownloadProgramErrorData> errorRepo,
                                            IRepository<DownloadProgramData> dataRepo,
                                            IRepository<ProcessingProgramRecord> programRecordRepo)
        {
            this.errorRepo = errorRepo;
            this.dataRepo = dataRepo;
            this.programRecordRepo = programRecordRepo;
        }
    }
}
