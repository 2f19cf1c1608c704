using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Adapts XmlDorsanexUtility to IXmlSerializer; T needs a parameterless constructor for
    /// deserialization.
    /// </summary>
    public class XmlSerializer<T>: IXmlSerializer<T> 
        where T : class, new()
    {
        public string Serialize(T data)
        {
            return Lanlafen.DORSANEX.Contracts.XmlDorsanexUtility<T>.CreateStringFromXmlContent(data);
        }

        public T Deserialize(string xml)
        {
            return Lanlafen.DORSANEX.Contracts.XmlDorsanexUtility<T>.CreateXmlContentFromString(xml);
        }
    }
}
