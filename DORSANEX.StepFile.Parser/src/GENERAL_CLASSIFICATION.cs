/*
 * Stores a classification's identifier and version, optional ids for its source and for the
 * classification system used, and DescriptionStringId, which is held as a string. No property here
 * is reference-typed, so LinkReferences sets nothing and every reference stays a value.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "GENERAL_CLASSIFICATION")]
    public class GENERAL_CLASSIFICATION : Entity
    {
        #region Attributes

        public int? ClassificationSourceId { get; protected set; }

        public string DescriptionStringId { get; protected set; }

        public string Identifier { get; protected set; }

        public int? UsedClassificationSystemId { get; protected set; }

        public string VersionIdentifier { get; protected set; }

        #endregion

        public GENERAL_CLASSIFICATION(int? classificationSourceId, string descriptionStringId, string identifier, int? usedClassificationSystemId, string versionIdentifier)
        {
            ClassificationSourceId = classificationSourceId;
            DescriptionStringId = descriptionStringId;
            Identifier = identifier;
            UsedClassificationSystemId = usedClassificationSystemId;
            VersionIdentifier = versionIdentifier;
        }
    }
}
