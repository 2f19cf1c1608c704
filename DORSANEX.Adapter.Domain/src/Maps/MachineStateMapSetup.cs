/*
 * Declares the two-way mapping between machine state records and their DTOs. One property map
 * builds a record from a DTO and the other builds a DTO from a record. Apart from Id, the second
 * mirrors the first.
 */
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Domain.Maps
{
    public class MachineStateMapSetup : MapSetup<MachineStateRecord, MachineStateDto>
    {
        public override PropertiesMap<MachineStateRecord, MachineStateDto> GetEntityPropertiesMapping()
        {
            // Channel, DriverId and EventId go into Number, DriverIdentifier and
            // DriverStateIdentifier; the dates and Type keep their names.
            var map = PropertiesMapBuilder()
                .Set(x => x.Number, x => x.Channel)
                .Set(x => x.DriverIdentifier, x => x.DriverId)
                .Set(x => x.DriverStateIdentifier, x => x.EventId)
                .Set(x => x.EndDate, x => x.EndDate)
                .Set(x => x.StartDate, x => x.StartDate)
                .Set(x => x.Type, x => x.Type)
                .Build();
            return map;
        }

        public override DtoPropertiesMap<MachineStateDto, MachineStateRecord> GetMappingToDto()
        {
            // Id is copied out to the DTO but has no pair in the entity map above.
            var map = new DtoPropertiesMapBuilder<MachineStateDto, MachineStateRecord>()
                .Set(x => x.Id, x => x.Id)
                .Set(x => x.Channel, x => x.Number)
                .Set(x => x.DriverId, x => x.DriverIdentifier)
                .Set(x => x.EndDate, x => x.EndDate)
                .Set(x => x.StartDate, x => x.StartDate)
                .Set(x => x.Type, x => x.Type)
                .Set(x => x.EventId, x => x.DriverStateIdentifier)
                .Build();
            return map;
        }
    }
}
