/*
 * Maps a download sub-program record between its entity and DTO in both directions. Going to the
 * entity, most scalar fields are copied across renamed properties (Channel to ChannelId, DriverId
 * to DriverIdentifier, EventId to DriverStateIdentifier). The nested error data and program data
 * are not built from the DTO; instead, each is fetched by Id from one of the two repositories
 * passed to the constructor. Going to the DTO, the renames are reversed, Id is added, and the
 * nested entities are converted through their own maps via SetByMap.
 */
using DORSANEX.Adapter.Dto;
using DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;
using DORSANEX.Core.Repository;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Domain.Maps;

/// <inheritdoc />
public class DownloadSubProgramRecordMapSetup : MapSetup<DownloadSubProgramRecord, DownloadSubProgramRecordDto>
{
    /// <summary>
    /// Used only by the entity-side map to resolve ErrorData from the Id on the nested DTO.
    /// </summary>
    private readonly IRepository<DownloadProgramErrorData> errorRepo;
    private readonly IRepository<DownloadProgramData> dataRepo;

    /// <inheritdoc />
    public override PropertiesMap<DownloadSubProgramRecord, DownloadSubProgramRecordDto> GetEntityPropertiesMapping()
    {
        // Id is not set in this direction, so the DTO's Id does not reach the entity through this
        // map.
        return PropertiesMapBuilder()
            .Set(x => x.ChannelId, x => x.Channel)
            .Set(x => x.DriverIdentifier, x => x.DriverId)
            .Set(x => x.DriverStateIdentifier, x => x.EventId)
            .Set(x => x.SubProgramName, x => x.SubProgramName)
            .Set(x => x.Timestamp, x => x.Timestamp)
            .Set(x => x.ErrorData, x => x.ErrorData == null 
                ? null
                : errorRepo.Get(x.ErrorData.Id))
            .Set(x => x.ProgramData, x => x.ProgramData == null 
                ? null
                : dataRepo.Get(x.ProgramData.Id))
            .Build();
    }

    /// <inheritdoc />
    public override DtoPropertiesMap<DownloadSubProgramRecordDto, DownloadSubProgramRecord> GetMappingToDto()
    {
        // Each renamed pair must match its counterpart in the entity map, so that a round trip
        // keeps the value in the same field.
        return new DtoPropertiesMapBuilder<DownloadSubProgramRecordDto, DownloadSubProgramRecord>()
            .Set(x => x.Id, x => x.Id)
            .Set(x => x.Channel, x => x.ChannelId)
            .Set(x => x.DriverId, x => x.DriverIdentifier)
            .Set(x => x.EventId, x => x.DriverStateIdentifier)
            .Set(x => x.SubProgramName, x => x.SubProgramName)
            .Set(x => x.Timestamp, x => x.Timestamp)
            .SetByMap<DownloadProgramErrorDataDto, DownloadProgramErrorData>(x => x.ErrorData, x => x.ErrorData, true)
            .SetByMap<DownloadProgramDataDto, DownloadProgramData>(x => x.ProgramData, x => x.ProgramData, true)
            .Build();
    }

    /// <summary>
    /// Ctor.
    /// </summary>
    public DownloadSubProgramRecordMapSetup(
        IRepository<DownloadProgramErrorData> errorRepo, 
        IRepository<DownloadProgramData> dataRepo)
    {
        this.errorRepo = errorRepo;
        this.dataRepo = dataRepo;
    }
}
