/*
 * Creates and updates ToolType entities from DTOs. Scalar fields are copied directly. The GTC
 * package and measuring preset are looked up by optional id with queries that tolerate a missing
 * match.
 */
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolTypeFactory : EntityFactoryBase<ToolType, Dto.ToolType>
    {
        protected override ToolType ConstructEntity(Dto.ToolType dto)
        {
            return new ToolType(Session);
        }

        /// <summary>
        /// Unlike the Single lookups in the other factories, this scans FileStorage with Where and
        /// FirstOrDefault. When no row matches the id, the result is null.
        /// </summary>
        FileStorage GetFileStorage(long? id)
        {
            return Session.Query.All<FileStorage>().Where(x => x.Id == id).FirstOrDefault();
        }
        
        /// <summary>
        /// Uses the same optional lookup as GetFileStorage, but for MeasuringPreset, returning null
        /// when no preset has the id.
        /// </summary>
        MeasuringPreset GetMeasuringPreset(long? id)
        {
            return Session.Query.All<MeasuringPreset>().Where(x => x.Id == id).FirstOrDefault();
        }

        /// <summary>
        /// CreationDate is taken from the DTO rather than set here, so callers supply it on both
        /// creation and update.
        /// </summary>
        protected override void InternalUpdate(ToolType entity, Dto.ToolType dto, bool isCreation)
        {
            entity.Name = dto.Name;
            entity.Description = dto.Description;
            entity.Kind = dto.Kind;
            entity.CreationDate = dto.CreationDate;
            // A DTO whose GtcPackageId or MeasuringPresetId matches nothing leaves the
            // corresponding reference null. This pairs with ToolTypeMapper emitting null ids for
            // missing references.
            entity.GtcPackage = GetFileStorage(dto.GtcPackageId);
            entity.MeasuringPreset = GetMeasuringPreset(dto.MeasuringPresetId);
        }

        public ToolTypeFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }
    }
}
