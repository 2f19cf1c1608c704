/*
 * Extends DOCUMENT_REPRESENTATION with a list of file ids, and passes all other arguments to the
 * base constructor.
 */
using System.Linq;

namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "DIGITAL_DOCUMENT")]
    public class DIGITAL_DOCUMENT : DOCUMENT_REPRESENTATION
    {
        public int[] FileIds { get; protected set; }


        /// <summary>
        /// Filled by LinkReferences from FileIds: the name Files loses its last letter and gains
        /// "Ids", so renaming either property breaks the lookup.
        /// </summary>
        public DOCUMENT_FILE[] Files { get; private set; }


        public DIGITAL_DOCUMENT(int documentVersionId, object[] commonLocationIds, int? contentId, int? creationId, int? descriptionStringId, string identifier, int? representationFormatId, int? sizeId, object[] fileIds)
            : base(documentVersionId, commonLocationIds, contentId, creationId, descriptionStringId, identifier, representationFormatId, sizeId)
        {
            FileIds = fileIds.Select(x => (int)x).ToArray();
        }
    }
}
