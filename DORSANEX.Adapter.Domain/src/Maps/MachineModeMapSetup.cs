/*
 * Maps machine mode records to and from their DTOs by pairing each entity property with a DTO
 * property. The two maps mirror each other, and the DTO direction also carries Id. Several fields
 * have different names on each side, so both maps must be kept in step when either side changes.
 */
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Domain.Maps
{
    using DORSANEX.Core.Contracts;
    public class MachineModeMapSetup : MapSetup<MachineModeRecord, MachineModeRecordDto>
    {
        public override PropertiesMap<MachineModeRecord, MachineModeRecordDto> GetEntityPropertiesMapping()
        {
            // The pairs with different names are these: Number comes from Channel,
            // DriverIdentifier from DriverId, StartDate from Start and DriverStateIdentifier from
            // EventId.
            var map = PropertiesMapBuilder()
                .Set(x => x.Number, x => x.Channel)
                .Set(x => x.DriverIdentifier, x => x.DriverId)
                .Set(x => x.EndDate, x => x.EndDate)
                .Set(x => x.Mode, x => x.Mode)
                .Set(x => x.StartDate, x => x.Start)
                .Set(x => x.DriverStateIdentifier, x => x.EventId)
                .Build();
            return map;
        }

        public override DtoPropertiesMap<MachineModeRecordDto, MachineModeRecord> GetMappingToDto()
        {
            // Each of those pairs is reversed here.
            var map = new DtoPropertiesMapBuilder<MachineModeRecordDto, MachineModeRecord>()
                .Set(x => x.Id, x => x.Id)
                .Set(x => x.Channel, x => x.Number)
                .Set(x => x.DriverId, x => x.DriverIdentifier)
                .Set(x => x.EndDate, x => x.EndDate)
                .Set(x => x.Mode, x => x.Mode)
                .Set(x => x.Start, x => x.StartDate)
                .Set(x => x.EventId, x => x.DriverStateIdentifier)
                .Build();
            return map;
        }
    }
}
