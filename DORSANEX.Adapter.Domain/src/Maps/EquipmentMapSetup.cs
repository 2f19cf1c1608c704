/*
 * Maps equipment between entity and DTO using plain property copies, with no repositories and no
 * nested objects. The only renamed field is DriverId, which is DriverIdentifier on the entity. The
 * DTO map also copies Id, which the entity map does not set.
 */
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Domain.Maps;

/// <inheritdoc />
public class EquipmentMapSetup : MapSetup<Equipment, EquipmentDto>
{
    /// <inheritdoc />
    public override PropertiesMap<Equipment, EquipmentDto> GetEntityPropertiesMapping()
    {
        // A new equipment property needs a Set line here and in the DTO map, or it will only
        // travel one way.
        return PropertiesMapBuilder()
            .Set(x => x.DriverIdentifier, x => x.DriverId)
            .Set(x => x.Name, x => x.Name)
            .Set(x => x.ParseNcDataType, x => x.ParseNcDataType)
            .Set(x => x.NcSystemNameFormatType, x => x.NcSystemNameFormatType)
            .Set(x => x.PrivateIgnoredInSummaryStateChannels, x => x.PrivateIgnoredInSummaryStateChannels)
            .Set(x => x.ReleaseDiscreteness, x => x.ReleaseDiscreteness)
            .Set(x => x.ReleaseQualityMark, x => x.ReleaseQualityMark)
            .Set(x => x.CounterIncrementType, x => x.CounterIncrementType)
            .Build();
    }

    /// <inheritdoc />
    public override DtoPropertiesMap<EquipmentDto, Equipment> GetMappingToDto()
    {
        // Lists the same properties as the entity map, in a different order, plus Id.
        return new DtoPropertiesMapBuilder<EquipmentDto, Equipment>()
            .Set(x => x.Id, x => x.Id)
            .Set(x => x.ParseNcDataType, x => x.ParseNcDataType)
            .Set(x => x.NcSystemNameFormatType, x => x.NcSystemNameFormatType)
            .Set(x => x.DriverId, x => x.DriverIdentifier)
            .Set(x => x.Name, x => x.Name)
            .Set(x => x.PrivateIgnoredInSummaryStateChannels, x => x.PrivateIgnoredInSummaryStateChannels)
            .Set(x => x.ReleaseDiscreteness, x => x.ReleaseDiscreteness)
            .Set(x => x.ReleaseQualityMark, x => x.ReleaseQualityMark)
            .Set(x => x.CounterIncrementType, x => x.CounterIncrementType)
            .Build();
    }
}
