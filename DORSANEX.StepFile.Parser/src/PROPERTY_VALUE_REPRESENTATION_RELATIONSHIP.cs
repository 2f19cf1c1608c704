/*
 * Holds a PROPERTY_VALUE_REPRESENTATION_RELATIONSHIP entity. It links two property value
 * representations, a related one and a relating one, and adds a relation type and an optional
 * description string id.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "PROPERTY_VALUE_REPRESENTATION_RELATIONSHIP")]
    public class PROPERTY_VALUE_REPRESENTATION_RELATIONSHIP : Entity
    {
        public int? DescriptionStringId { get; protected set; }

        public int RelatedId { get; protected set; }

        public int RelatingId { get; protected set; }

        public string RelationType { get; protected set; }

        public MULTI_LANGUAGE_STRING DescriptionString { get; protected set; }
        public PROPERTY_VALUE_REPRESENTATION Related { get; protected set; }
        public PROPERTY_VALUE_REPRESENTATION Relating { get; protected set; }

        /// <summary>
        /// The parameter names are longer than the property names:
        /// relatedPropertyValueRepresentationId goes to RelatedId and
        /// relatingPropertyValueRepresentationId to RelatingId.
        /// </summary>
        public PROPERTY_VALUE_REPRESENTATION_RELATIONSHIP(int? descriptionStringId, int relatedPropertyValueRepresentationId, int relatingPropertyValueRepresentationId, string relationType)
        {
            this.DescriptionStringId = descriptionStringId;
            this.RelatedId = relatedPropertyValueRepresentationId;
            this.RelatingId = relatingPropertyValueRepresentationId;
            this.RelationType = relationType;
        }
    }
}
