using System;
using System.CodeDom.Compiler;
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates {
  public partial class BTL_StatesBarChartHorisontalWtihDowntimesTemplate : BaseExcelReportGenerator {
        /// <summary>
        /// SetPackageProperties
        /// </summary>
        /// <param name="document">document.</param>
        /// <remarks>
        /// Gets or sets the creator.
        ///   Property value: The creator or string.Empty if none is set.
        ///   Gets or sets the created.
        ///   Property value: The creation date or null if none is set.
        ///   Gets or sets the modified.
        ///   Property value: The last modification date or null if none is set.
        ///   Gets or sets the last modified by string.
        ///   Property value: The last modified by string or string.Empty if none is set.
        /// </remarks>
        private void SetPackageProperties(OpenXmlPackage document)
        {
          // An empty string replaces any creator carried over from the package.
          document.PackageProperties.Creator = "";
          // RoundtripKind keeps the trailing Z as a UTC DateTime, so the stamp is not shifted into
          // the server's local time zone. Both stamps are fixed literals, so every generated
          // report carries the same created and modified values.
          document.PackageProperties.Created = System.Xml.XmlConvert.ToDateTime("2015-06-05T18:19:34Z", System.Xml.XmlDateTimeSerializationMode.RoundtripKind);
          document.PackageProperties.Modified = System.Xml.XmlConvert.ToDateTime("2022-06-01T10:42:57Z", System.Xml.XmlDateTimeSerializationMode.RoundtripKind);
          document.PackageProperties.LastModifiedBy = "";
        }

    // Converts the Base64 string to stream.
    /// <summary>
    /// GetBinaryDataStream
    /// </summary>
    /// <param name="base64String">base64String.</param>
    /// <returns>System.IO.Stream</returns>
    private Stream GetBinaryDataStream(string base64String)
    {
      // Null input throws ArgumentNullException and malformed Base64 throws FormatException. The
      // returned stream starts at position 0, and the caller owns it.
      return new MemoryStream(System.Convert.FromBase64String(base64String));
    }
  }
}
