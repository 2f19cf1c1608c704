/*
 * Fills MagazineToolLocation entities from DTOs: ConstructEntity creates an empty location on
 * Session, and InternalUpdate resolves the Tool and the ToolAction by id and copies the time span
 * and the equipment, magazine and place numbers.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class MagazineToolLocationFactory : EntityFactoryBase<MagazineToolLocation, Dto.MagazineToolLocation>
    {
        protected override MagazineToolLocation ConstructEntity(Dto.MagazineToolLocation dto)
        {
            return new MagazineToolLocation(Session);
        }

        protected override void InternalUpdate(MagazineToolLocation entity, Dto.MagazineToolLocation dto, bool isCreation)
        {
            // Tool and Action are loaded by id with no null branch, unlike the optional links in
            // the record factories.
            entity.Tool = Session.Query.Single<Tool>(dto.ToolId);
            entity.Action = Session.Query.Single<ToolAction>(dto.ActionId);
            entity.End = dto.End;
            entity.Start = dto.Start;
            entity.EquipmentId = dto.EquipmentId;
            entity.MagazineNumber = dto.MagazineNumber;
            entity.MagazinePlaceNumber = dto.MagazinePlaceNumber;
        }

        /// <inheritdoc />
        public MagazineToolLocationFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }
    }
}
