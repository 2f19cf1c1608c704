/*
 * Declares the persisted ApplicationOptions entity, a named string value with a long key, and its
 * map setup. The map setup tells the mapping layer how properties move between the entity and
 * ApplicationOptionsDto in each direction.
 */
using DORSANEX.Core;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Mapping;
using Lanlafen.Orm;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Options;
using DORSANEX.Core.Options;
using DORSANEX.Core.Mapping.Dto;

namespace DORSANEX.Core.DO.Options
{
    [HierarchyRoot]
    internal class ApplicationOptions : Entity, IIdContainer
    {
        [Key, Field]
        public long Id { get; private set; }

        [Field]
        public string Name { get; private set; }

        [Field]
        public string Value { get; private set; }

        /// <summary>
        /// With private setters and only this private constructor, no code outside the class
        /// creates or edits an instance directly.
        /// </summary>
        private ApplicationOptions(Session session) 
            : base(session) 
        {
        }
    }

    internal class ApplicationOptionsMapSetup : MapSetup<ApplicationOptions, ApplicationOptionsDto>
    {
        /// <summary>
        /// The entity-side map covers Name and Value but not Id, so the key is not written from a
        /// DTO; the DTO map below also copies Id.
        /// </summary>
        public override PropertiesMap<ApplicationOptions, ApplicationOptionsDto> GetEntityPropertiesMapping()
        {
            return PropertiesMapBuilder()
                .Set(x => x.Value, x => x.Value)
                .Set(x => x.Name, x => x.Name)
                .Build();
        }

        public override DtoPropertiesMap<ApplicationOptionsDto, ApplicationOptions> GetMappingToDto()
        {
            return new DtoPropertiesMapBuilder<ApplicationOptionsDto, ApplicationOptions>()
                .Set(x => x.Id, x => x.Id)
                .Set(x => x.Name, x => x.Name)
                .Set(x => x.Value, x => x.Value)
                .Build();
        }
    }
}
