/*
 * Converts between equipment state records and their DTOs in both directions by declaring pairs of
 * properties. The entity mapping fills a record from a DTO and looks up the equipment through the
 * repository. The DTO mapping copies a record's fields, including its Id, back out.
 */
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;
using DORSANEX.Core.Repository;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Domain.Maps
{
    public class EquipmentStateMapSetup : MapSetup<EquipmentStateRecord, EquipmentStateDto>
    {
        /// <summary>
        /// Read only by the entity mapping, to turn the DTO's equipment Id into an Equipment.
        /// </summary>
        private readonly IRepository<Equipment> equipmentRepository;

        public EquipmentStateMapSetup(IRepository<Equipment> equipmentRepository)
        {
            this.equipmentRepository = equipmentRepository;
        }
        public override PropertiesMap<EquipmentStateRecord, EquipmentStateDto> GetEntityPropertiesMapping()
        {
            var map = PropertiesMapBuilder()
                .Set(x => x.EndDate, x => x.EndDate)
                .Set(x => x.Equipment, x => this.equipmentRepository.Get(x.Equipment.Id))
                .Set(x => x.Type, x => x.Type)
                .Set(x => x.StartDate, x => x.StartDate)
                .Build();
            return map;
        }

        public override DtoPropertiesMap<EquipmentStateDto, EquipmentStateRecord> GetMappingToDto()
        {
            var map = new DtoPropertiesMapBuilder<EquipmentStateDto,EquipmentStateRecord>()
                .Set(x => x.Id, x => x.Id)
                .Set(x => x.EndDate, x => x.EndDate)
                .Set(x=>x.Type,x=>x.Type)
                .Set(x=>x.StartDate,x=>x.StartDate)
                .Set(x=>x.Equipment,x=>x.Equipment)
                .Build();
            return map;
        }
    }
}
