/*
 * Builds and updates ToolTypeComponentProperty entities from DTOs. It links each property to its
 * component by id and copies the remaining fields unchanged.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolTypeComponentPropertyFactory : EntityFactoryBase<ToolTypeComponentProperty, Dto.ToolTypeComponentProperty>
    {
        protected override ToolTypeComponentProperty ConstructEntity(Dto.ToolTypeComponentProperty dto)
        {
            return new ToolTypeComponentProperty(Session);
        }

        protected override void InternalUpdate(ToolTypeComponentProperty entity, Dto.ToolTypeComponentProperty dto, bool isCreation)
        {
            // The component is resolved first from the session by the DTO's id. Only that id
            // travels in the DTO, and ToolTypeComponentPropertyMapper emits it back.
            entity.ToolTypeComponent = Session.Query.Single<ToolTypeComponent>(dto.ToolTypeComponentId);
            // BSU, Symbol, Value, DisplayName and Measure are copied as-is, with no conversion.
            entity.BSU = dto.BSU;
            entity.Symbol = dto.Symbol;
            entity.Value = dto.Value;
            entity.DisplayName = dto.DisplayName;
            entity.Measure = dto.Measure;
        }

        public ToolTypeComponentPropertyFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }
    }
}
