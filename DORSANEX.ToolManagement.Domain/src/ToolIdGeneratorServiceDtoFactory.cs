/*
 * Maps the reduced ToolIdGeneratorDto onto ToolIdGenerator entities: ConstructEntity creates an
 * empty generator on Session, and InternalUpdate writes only Ident and IsDefault.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolIdGeneratorServiceDtoFactory : EntityFactoryBase<ToolIdGenerator, Dto.ToolIdGeneratorDto>
    {
        protected override ToolIdGenerator ConstructEntity(Dto.ToolIdGeneratorDto dto)
        {
            return new ToolIdGenerator(Session);
        }

        protected override void InternalUpdate(ToolIdGenerator entity, Dto.ToolIdGeneratorDto dto, bool isCreation)
        {
            // Name, Description, Format and IsSystem are not touched here, so on an existing
            // entity they keep their current values.
            entity.Ident = dto.Ident;
            entity.IsDefault = dto.IsDefault;
        }

        /// <inheritdoc />
        public ToolIdGeneratorServiceDtoFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }
    }
}
