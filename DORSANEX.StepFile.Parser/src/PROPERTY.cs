/*
 * Holds a PROPERTY entity. It keeps the ids of its units, an optional description string, its
 * source, and its type and version text. The object references for units, description and source
 * start out null.
 */
using System.Linq;

namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "PROPERTY")]
    public class PROPERTY : Entity
    {
        public int[] UnitIds { get; protected set; }

        public int? DescriptionStringId { get; protected set; }

        public string Identifier { get; protected set; }
        
        public int PropertySourceId { get; protected set; }

        public string PropertyType { get; protected set; }

        public string VersionIdentifier { get; protected set; }

        public UNIT[] Units { get; protected set; }
        public MULTI_LANGUAGE_STRING DescriptionString { get; protected set; }
        /// <summary>
        /// Typed as the base Entity, so the source can be any kind of entity.
        /// </summary>
        public Entity PropertySource { get; protected set; }

        public PROPERTY(object[] unitIds, int? descriptionStringId, string identifier, int propertySourceId, string propertyType, string versionIdentifier)
        {
            // Each unit id must arrive as a boxed int, or the cast throws; a null array throws as
            // well.
            this.UnitIds = unitIds.Select(x => (int)x).ToArray();
            this.DescriptionStringId = descriptionStringId;
            this.Identifier = identifier;
            this.PropertySourceId = propertySourceId;
            this.PropertyType = propertyType;
            this.VersionIdentifier = versionIdentifier;
        }
    }
}
