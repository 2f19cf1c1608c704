/*
 * Adds nothing to DOCUMENT_FILE, and every argument is forwarded to the base constructor in the
 * same order.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "DIGITAL_FILE")]
    public class DIGITAL_FILE : DOCUMENT_FILE
    {
        public DIGITAL_FILE(int? contentId, int? creationId, int? documentFileTypeId, object[] externalIdAndLocationIds, int? fileFormatId, string fileIdentifier, int? sizeId, string versionIdentifier)
            : base(contentId, creationId, documentFileTypeId, externalIdAndLocationIds, fileFormatId, fileIdentifier, sizeId, versionIdentifier)
        { }
    }
}
