/*
 * Stamps fixed creation, modification and last-printed timestamps onto a spreadsheet package's
 * core properties, and turns base64 text into readable in-memory streams.
 */
using System;
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.CustomProperties;
using DocumentFormat.OpenXml.ExtendedProperties;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates
{
    public partial class GARRENOR_StatesWithUtilizationAndReasonsTableR1Template : BaseExcelReportGenerator
    {
        private void SetPackageProperties(OpenXmlPackage document)
        {
            // RoundtripKind keeps the trailing Z, so each parsed value is a UTC DateTime rather
            // than one shifted to local time.
            document.PackageProperties.Created = System.Xml.XmlConvert.ToDateTime("2020-07-29T10:19:21Z", System.Xml.XmlDateTimeSerializationMode.RoundtripKind);
            document.PackageProperties.Modified = System.Xml.XmlConvert.ToDateTime("2025-03-13T14:53:49Z", System.Xml.XmlDateTimeSerializationMode.RoundtripKind);
            document.PackageProperties.LastPrinted = System.Xml.XmlConvert.ToDateTime("2021-04-06T04:52:39Z", System.Xml.XmlDateTimeSerializationMode.RoundtripKind);
        }

        private Stream GetBinaryDataStream(string base64String)
        {
            // The whole string is decoded into a byte array first; malformed base64 throws
            // FormatException and null throws ArgumentNullException. The stream starts at position
            // zero, and the caller must dispose it.
            return new MemoryStream(Convert.FromBase64String(base64String));
        }
    }
}
