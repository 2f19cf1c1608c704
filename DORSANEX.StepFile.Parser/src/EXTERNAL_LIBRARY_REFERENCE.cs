/*
 * Names an entry in an external library by identifier and library type, with an optional
 * description string. LinkReferences fills DescriptionString from DescriptionStringId and leaves
 * it null when that id is null.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "EXTERNAL_LIBRARY_REFERENCE")]
    public class EXTERNAL_LIBRARY_REFERENCE : Entity
    {
        public int? DescriptionStringId { get; protected set; }
        public string ExternalIdentifier { get; protected set; }
        public string LibraryType { get; protected set; }

        public MULTI_LANGUAGE_STRING DescriptionString { get; private set; }

        public EXTERNAL_LIBRARY_REFERENCE(int? descriptionStringId, string externalIdentifier, string libraryType)
        {
            DescriptionStringId = descriptionStringId;
            ExternalIdentifier = externalIdentifier;
            LibraryType = libraryType;
        }
    }
}
