/*
 * Declares the property correspondence between the SubProgramRecord entity and SubProgramRecordDto
 * twice, once with entity members first and once with DTO members first, and both list the same
 * six pairs.
 */
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;

using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Domain.Maps
{
    /// <summary>Настройки преобразований для записи о подпрограмме</summary>
    public class SubprogramRecordMapSetup : MapSetup<SubProgramRecord, SubProgramRecordDto>
    {
        /// <inheritdoc />
        public override PropertiesMap<SubProgramRecord, SubProgramRecordDto> GetEntityPropertiesMapping()
        {
            // Five of the six pairs rename the member, for example Number pairs with Channel and
            // StartDate with Start, so renaming a property on either side means editing both maps.
            return PropertiesMapBuilder()
                .Set(x => x.Number, x => x.Channel)
                .Set(x => x.EndDate, x => x.EndDate)
                .Set(x => x.DriverStateIdentifier, x => x.EventId)
                .Set(x => x.StartDate, x => x.Start)
                .Set(x => x.SubProgram, x => x.SubProgramName)
                .Set(x => x.DriverIdentifier, x => x.DriverId)
                .Build();
        }

        /// <inheritdoc />
        public override DtoPropertiesMap<SubProgramRecordDto, SubProgramRecord> GetMappingToDto()
        {
            // Id is paired only in this direction, and the entity map leaves it out.
            return new DtoPropertiesMapBuilder<SubProgramRecordDto, SubProgramRecord>()
                   .Set(x => x.Id, x => x.Id)
                   .Set(x => x.Channel, x => x.Number)
                   .Set(x => x.EndDate, x => x.EndDate)
                   .Set(x => x.EventId, x => x.DriverStateIdentifier)
                   .Set(x => x.Start, x => x.StartDate)
                   .Set(x => x.SubProgramName, x => x.SubProgram)
                   .Set(x => x.DriverId, x => x.DriverIdentifier)
                   .Build();
        }
    }
}
