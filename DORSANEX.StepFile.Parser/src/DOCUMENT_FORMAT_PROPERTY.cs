/*
 * Holds three format strings for a document: the character code, the data format and the size
 * format. They are stored as given, with no references to resolve.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "DOCUMENT_FORMAT_PROPERTY")]
    public class DOCUMENT_FORMAT_PROPERTY : Entity
    {
        public string CharacterCode { get; protected set; }
        public string DataFormat { get; protected set; }
        public string SizeFormat { get; protected set; }

        public DOCUMENT_FORMAT_PROPERTY(string characterCode, string dataFormat, string sizeFormat)
        {
            CharacterCode = characterCode;
            DataFormat = dataFormat;
            SizeFormat = sizeFormat;
        }
    }
}
