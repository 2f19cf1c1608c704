/*
 * Translates message events between entity and DTO form with two property maps, one for each
 * direction, each made by a builder. Both list the same ten fields, and the DTO map adds Id. Most
 * fields keep their names on both sides, so only the three with different names need care when a
 * property is added or renamed on either side.
 */
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;
using DORSANEX.Adapter.Dto;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Domain.Maps
{
    public class MessageEventMapSetup : MapSetup<MessageEvent, MessageEventDto>
    {
        public override PropertiesMap<MessageEvent, MessageEventDto> GetEntityPropertiesMapping()
        {
            // EndTimeStamp is filled from the DTO's EndDate, DriverStateIdentifier from EventId
            // and DriverIdentifier from DriverId.
            var map = PropertiesMapBuilder()
                .Set(x => x.Category, x => x.Category)
                .Set(x => x.Class, x => x.Class)
                .Set(x => x.Code, x => x.Code)
                .Set(x => x.DriverIdentifier, x => x.DriverId)
                .Set(x => x.EndTimeStamp, x => x.EndDate)
                .Set(x => x.DriverStateIdentifier, x => x.EventId)
                .Set(x => x.Number, x => x.Number)
                .Set(x => x.Text, x => x.Text)
                .Set(x => x.TimeStamp, x => x.TimeStamp)
                .Set(x => x.Type, x => x.Type)
                .Build();

            return map;
        }

        public override DtoPropertiesMap<MessageEventDto, MessageEvent> GetMappingToDto()
        {
            // Reverses those three pairs, so a DTO exposes EndDate, EventId and DriverId along
            // with the record's Id.
            var map = new DtoPropertiesMapBuilder<MessageEventDto, MessageEvent>()
                .Set(x => x.Id, x => x.Id)
                .Set(x => x.Category, x => x.Category)
                .Set(x => x.Class, x => x.Class)
                .Set(x => x.Code, x => x.Code)
                .Set(x => x.DriverId, x => x.DriverIdentifier)
                .Set(x => x.EndDate, x => x.EndTimeStamp)
                .Set(x => x.EventId, x => x.DriverStateIdentifier)
                .Set(x => x.Number, x => x.Number)
                .Set(x => x.Text, x => x.Text)
                .Set(x => x.TimeStamp, x => x.TimeStamp)
                .Set(x => x.Type, x => x.Type)
                .Build();

            return map;
        }
    }
}
