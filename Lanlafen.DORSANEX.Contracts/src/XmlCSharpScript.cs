/*
 * Wraps script text so that XML serialization writes it as a CDATA section and reads the element's
 * content back as a plain string, while implicit conversions let callers use it like a string.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

public class XmlCSharpScript : IXmlSerializable
{
    private string script;

    public static implicit operator XmlCSharpScript(string value) => new() {script = value};
    public static implicit operator string(XmlCSharpScript value) => value.script;

    public XmlSchema GetSchema() => null;

    public void ReadXml(XmlReader reader) => script = reader.ReadElementContentAsString();

    public void WriteXml(XmlWriter writer) => writer.WriteCData(script);

    public string Text => script;

    public override string ToString() => script;
};
