/*
 * Validates XML text against an XSD embedded in T's assembly, together with the internal schemas
 * it references. Validate strips a UTF-8 byte order mark and gives a root without xmlns the
 * subclass namespace. It then requires the root namespace to equal the schema's target namespace
 * and validates, collecting messages from both schema reading and the document. Exceptions in this
 * process become error entries, and EnsureValid throws when errors exist.
 */
using AutoMapper.Internal;
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using DORSANEX.Core.Localization;
using AutoMapper;

namespace DORSANEX.Core.ImportExport;

/// <summary>
/// This class is used to validate outgoing/incoming xml, according to official XSD's.
/// </summary>
public abstract class XmlValidatorBase<T>
  where T : XmlValidatorBase<T>
{
  /// <summary>
  /// The UTF-8 preamble as characters (U+FEFF) is trimmed from both ends of the input.
  /// </summary>
  private static readonly char[] byteOrderMark = Encoding.UTF8.GetString(Encoding.UTF8.GetPreamble()).ToCharArray();
  protected readonly ILocalizationService localizer;

  protected abstract string XmlNamespace { get; }
  protected abstract string SchemaResourceName { get; }

  /// <summary>
  /// Reads the named resource as a schema and records its read messages in validationResult. It
  /// returns null when the resource is absent.
  /// </summary>
  private XmlSchema GetXmlSchema(string schemaResourceName, out XmlValidationResult validationResult)
  {
    XmlSchema result = null;
    var innerResult = new XmlValidationResult();
    using (new MemoryStream()) {
      using (Stream xsd = typeof(T).Assembly.GetManifestResourceStream(schemaResourceName)) {
        if (xsd != null) {
          result = XmlSchema.Read(xsd, (s, e) => {
            switch (e.Severity) {
              case XmlSeverityType.Error:
                innerResult.AddError(e.Message);
                break;
              case XmlSeverityType.Warning:
                innerResult.AddWarning(e.Message);
                break;
              default:
                throw new ArgumentOutOfRangeException();
            }
          });
        }
      }
    }
    validationResult = innerResult;
    return result;
  }

  private static string GetString(XmlDocument document)
  {
    using (var stringWriter = new StringWriter())
    using (var xmlTextWriter = new XmlTextWriter(stringWriter)) {
      document.WriteTo(xmlTextWriter);
      return stringWriter.ToString();
    }
  }

  protected XmlValidatorBase(ILocalizationService localizer)
  {
    this.localizer = localizer;
  }

  public void EnsureValid(string xml)
    => Validate(xml).EnsureValid();

  public XmlValidationResult Validate(string xml)
  {
    var result = new XmlValidationResult();
    try {
      xml = xml.Trim(byteOrderMark);
      var document = new XmlDocument();
      document.XmlResolver = null;
      document.LoadXml(xml);
      // The document is parsed again because setting xmlns does not change the namespace of
      // elements already parsed. For example, <task/> becomes <task xmlns="ns"/>, and on reparse
      // its children inherit that namespace.
      if (!document.DocumentElement.HasAttribute("xmlns")) {
        document.DocumentElement.SetAttribute("xmlns", XmlNamespace);
        string updxml = GetString(document);
        document.LoadXml(updxml);
      }
      XmlValidationResult schemaResult;
      XmlSchema xsd = GetXmlSchema(SchemaResourceName, out schemaResult);
      result.Append(schemaResult);
      if (xsd == null) {
        throw new InvalidOperationException(localizer.Translate("schemaXNotFound", SchemaResourceName));
      }

      string documentNs = document.DocumentElement.NamespaceURI;
      string schemaNs = xsd.TargetNamespace;

      // A mismatch throws and is caught below, so it ends up as a single error entry.
      if (String.Compare(documentNs, schemaNs) != 0) {
        throw new InvalidOperationException(localizer.Translate("unexpectedXmlNamespace", documentNs, schemaNs));
      }
      document.Schemas.Add(xsd);
      // Referenced internal schemas are added before Compile so that cross-namespace types
      // resolve.
      foreach (var xmlSchema in XSDHelper.GetReferencedSchemas<T>(xsd)) {
        document.Schemas.Add(xmlSchema);
      }
      document.Schemas.Compile();
      document.Validate((s, e) => {
        switch (e.Severity) {
          case XmlSeverityType.Error:
            result.AddError(e.Message);
            break;
          case XmlSeverityType.Warning:
            result.AddWarning(e.Message);
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }
      });
    }
    catch (Exception e) {
      // Errors gathered before the exception are kept, and the exception message is added as one
      // more error.
      result.AddError(e.Message);
    }
    return result;
  }
}
