/*
 * Describes a stored file: identifier and version strings, nullable ids for content, creation,
 * type, format and size, and a list of external id and location ids. Only FileFormat and
 * ExternalIdAndLocations have linked properties, which LinkReferences fills from FileFormatId and
 * ExternalIdAndLocationIds. The other ids stay as numbers.
 */
using System.Linq;

namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "DOCUMENT_FILE")]
    public class DOCUMENT_FILE : Entity
    {
        #region Attributes

        public int? ContentId { get; protected set; }
        public int? CreationId { get; protected set; }
        public int? DocumentFileTypeId { get; protected set; }
        public int[] ExternalIdAndLocationIds { get; protected set; }
        public int? FileFormatId { get; protected set; }
        public string FileIdentifier { get; protected set; }
        public int? SizeId { get; protected set; }
        public string VersionIdentifier { get; protected set; }

        #endregion

        #region Linked Entities

        /// <summary>
        /// Matched to ExternalIdAndLocationIds by dropping the trailing "s" and appending "Ids",
        /// and the entries keep the order of the ids.
        /// </summary>
        public EXTERNAL_FILE_ID_AND_LOCATION[] ExternalIdAndLocations { get; protected set; }
        public DOCUMENT_FORMAT_PROPERTY FileFormat { get; protected set; }

        #endregion

        public DOCUMENT_FILE(int? contentId, int? creationId, int? documentFileTypeId, object[] externalIdAndLocationIds, int? fileFormatId, string fileIdentifier, int? sizeId, string versionIdentifier)
        {
            ContentId = contentId;
            CreationId = creationId;
            DocumentFileTypeId = documentFileTypeId;
            // Throws if externalIdAndLocationIds is null or holds anything other than boxed ints.
            ExternalIdAndLocationIds = externalIdAndLocationIds.Select(x => (int)x).ToArray();
            FileFormatId = fileFormatId;
            FileIdentifier = fileIdentifier;
            SizeId = sizeId;
            VersionIdentifier = versionIdentifier;
        }
    }
}
