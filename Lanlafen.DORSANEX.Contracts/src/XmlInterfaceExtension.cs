/*
 * XML serialization shapes for an interface element whose opcUaInterface child carries its
 * configuration as an untyped xmlConfig node, kept as raw XML rather than mapped to typed
 * properties.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
    [XmlType("interface")]
    public class XmlExternalInterfaceExtension
    {
        [XmlElement("opcUaInterface")]
        public XmlOpcUaInterfaceExtension OpcUaInterface { get; set; }
    }


    [XmlType("opcUaInterface")]
    public class XmlOpcUaInterfaceExtension 
    {        
        [XmlElement("xmlConfig")]
        public XmlNode XmlConfig { get; set; }        
    }
}
