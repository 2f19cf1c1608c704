/*
 * Holds a PROPERTY_VALUE_ASSOCIATION entity. It ties a property value representation to the
 * element it describes, with an optional description string and an optional validity organization.
 * Every link is an id; the matching object references start out null.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "PROPERTY_VALUE_ASSOCIATION")]
    public class PROPERTY_VALUE_ASSOCIATION : Entity
    {
        /// <summary>
        /// Nullable bool, so it has three states: true, false, or not given.
        /// </summary>
        public bool? Definitional { get; protected set; }

        //Describedelement can be many types
        public int DescribedElementId { get; protected set; }

        public int DescribingPropertyValueId { get; protected set; }

        public int? DescriptionStringId { get; protected set; }

        /// <summary>
        /// Unlike the other references, this one has no matching object property.
        /// </summary>
        public int? ValidityContextOrganizationId { get; protected set; }

        /// <summary>
        /// Typed as Entity, matching the comment on DescribedElementId.
        /// </summary>
        public Entity DescribedElement { get; protected set; }
        public MULTI_LANGUAGE_STRING DescriptionString { get; protected set; }
        public PROPERTY_VALUE_REPRESENTATION DescribingPropertyValue { get; protected set; }

        public PROPERTY_VALUE_ASSOCIATION(bool? definitional, int describedElementId, int describingPropertyValueId, int? descriptionStringId, int? validityContextOrganizationId)
        {
            Definitional = definitional;
            DescribedElementId = describedElementId;
            DescribingPropertyValueId = describingPropertyValueId;
            DescriptionStringId = descriptionStringId;
            ValidityContextOrganizationId = validityContextOrganizationId;
        }
    }
}
