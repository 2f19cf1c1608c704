/*
 * Relates two external geometric models through a TRANSFORMATION_3D placement and records a
 * relation type string. The constructor keeps ids, and LinkReferences resolves Description,
 * ModelPlacement, Related and Relating from the Id properties of the same names.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "GEOMETRIC_MODEL_RELATIONSHIP_WITH_TRANSFORMATION")]
    public class GEOMETRIC_MODEL_RELATIONSHIP_WITH_TRANSFORMATION : Entity
    {
        #region Attributes

        public int? DescriptionId { get; protected set; }
        /// <summary>
        /// Not nullable, so linking always looks it up and throws if it is absent; only
        /// DescriptionId may be null.
        /// </summary>
        public int ModelPlacementId { get; protected set; }
        public int RelatedId { get; protected set; }
        public int RelatingId { get; protected set; }
        public string RelationType { get; protected set; }

        #endregion

        #region Linked Entities

        public MULTI_LANGUAGE_STRING Description { get; protected set; }
        public TRANSFORMATION_3D ModelPlacement { get; protected set; }
        public EXTERNAL_GEOMETRIC_MODEL Related { get; protected set; }
        public EXTERNAL_GEOMETRIC_MODEL Relating { get; protected set; }

        #endregion

        public GEOMETRIC_MODEL_RELATIONSHIP_WITH_TRANSFORMATION(int? descriptionId, int modelPlacementId, int relatedId, int relatingId, string relationType)
        {
            DescriptionId = descriptionId;
            ModelPlacementId = modelPlacementId;
            RelatedId = relatedId;
            RelatingId = relatingId;
            RelationType = relationType;
        }
    }
}
