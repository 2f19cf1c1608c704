/*
 * Maps downtime info between entity and DTO. Going to the entity, StopClass is copied and Record
 * is replaced by the equipment state record loaded by its Id, or null when absent. Going to the
 * DTO, Id and StopClass are copied and Record goes through its own map.
 */
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;
using DORSANEX.Core.Repository;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Domain.Maps;

/// <inheritdoc />
public class DowntimeInfoMapSetup : MapSetup<DowntimeInfo, DowntimeInfoDto>
{
    /// <summary>
    /// Used only by the entity-side map to resolve Record.
    /// </summary>
    private readonly IRepository<EquipmentStateRecord> equipmentStateRecord;

    /// <inheritdoc />
    public override PropertiesMap<DowntimeInfo, DowntimeInfoDto> GetEntityPropertiesMapping()
    {
        return PropertiesMapBuilder()
            .Set(x => x.StopClass, x => x.StopClass)
            .Set(x => x.Record, x => x.Record == null 
                ? null 
                : equipmentStateRecord.Get(x.Record.Id))
            .Build();
    }

    /// <inheritdoc />
    public override DtoPropertiesMap<DowntimeInfoDto, DowntimeInfo> GetMappingToDto()
    {
        // Id is set only here; the entity map leaves it alone.
        return new DtoPropertiesMapBuilder<DowntimeInfoDto, DowntimeInfo>()
            .Set(x => x.Id, x => x.Id)
            .Set(x => x.StopClass, x => x.StopClass)
            .SetByMap(x => x.Record, x => x.Record, true)
            .Build();
    }

    /// <summary>
    /// Ctor.
    /// </summary>
    public DowntimeInfoMapSetup(IRepository<EquipmentStateRecord> equipmentStateRecord)
    {
        this.equipmentStateRecord = equipmentStateRecord;
    }
}
