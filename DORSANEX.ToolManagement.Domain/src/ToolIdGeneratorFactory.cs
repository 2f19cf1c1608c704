/*
 * Fills ToolIdGenerator entities from the full DTO: ConstructEntity creates an empty generator on
 * Session, and InternalUpdate copies name, description, format, ident and the system and default
 * flags.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolIdGeneratorFactory : EntityFactoryBase<ToolIdGenerator, Dto.ToolIdGenerator>
    {
        protected override ToolIdGenerator ConstructEntity(Dto.ToolIdGenerator dto)
        {
            return new ToolIdGenerator(Session);
        }

        protected override void InternalUpdate(ToolIdGenerator entity, Dto.ToolIdGenerator dto, bool isCreation)
        {
            // Every field is a plain copy; ToolIdGeneratorServiceDtoFactory writes the same entity
            // type but only Ident and IsDefault.
            entity.Name = dto.Name;
            entity.Description = dto.Description;
            entity.Format = dto.Format;
            entity.Ident = dto.Ident;
            entity.IsSystem = dto.IsSystem;
            entity.IsDefault = dto.IsDefault;
        }

        /// <inheritdoc />
        public ToolIdGeneratorFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }
    }
}
