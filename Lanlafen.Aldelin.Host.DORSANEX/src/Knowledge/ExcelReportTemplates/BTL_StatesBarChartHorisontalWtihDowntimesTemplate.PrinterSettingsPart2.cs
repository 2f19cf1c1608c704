/*
 * Supplies the binary printer-settings content for one printer-settings part of a generated
 * spreadsheet report, as one piece of a partial report-template class. The method builds a stream
 * from a stored string through the base generator's GetBinaryDataStream, writes it into the part,
 * then closes the stream.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates
{
    public partial class BTL_StatesBarChartHorisontalWtihDowntimesTemplate: BaseExcelReportGenerator
    {

        private string spreadsheetPrinterSettingsPart2Data = "H4sIAAAAAAAEAOxS0WrCMBT9laIbbC+Kbgw2pcJmpQ914mR7Ca3XmdEkXZKi/v1Sq51gRQfbWKCBe+/Jueek4iAECN8MIBmMWyiDIOfaPJN6S4MSc7CHJLj8Ouuxyn3FBE01o1SY8cKCMATIccyDWAotxePOgoEF6NBbHuik03/wKIKAhgJ8RKRPMWNo6VnHBJ7ldsQOCQSWwVF1DBxF5Ie1GsoDZ3j4r+lessRx6sW2sTN+zYKQU/ANslpQZqChKlwWAcFyRhHeOwD9MEWmkPCiWSr8/rnfY9m8H2JCDIEih1S2wTi7YNLV2HM8nOIX15hqCVs2hnFd7Gw/dMzY6uY1IV5eDXfjvL3aGd7_-92jCMFOFx7K4myjOZjJPKnp3jHWR-T5DcejVMwJRYxE2-pto10C6-IKNUDObH96XgtsCoY4cY2w0zCVYKGcP1RafBngpX9-hE0MTuJ8DsA54Mug-p7BziTqrPzqFuQ9kGS819lBgTy09XXQU2baeFcdCEfEsSAhJCXv4a_i4J-QenwsDPq2H70BS0Gao509TfdLoXx0ALhniF9Nue5gH7GgZnyfyy4uD4ItB6CQyUjjw_A2-ZfkVBWkDJKEiDEHo6IQB5AC4pCsvITEXysvySPBU8ef7EQTmSduitjXWT7vAkqyFwSe8K_S_gq5TaOeNVCFlSf0Bjp8GuD5J5DP418e528AAAD__wMAkA8UepKBAAA=";

        /// <summary>
        /// Expects a part already added to the package; each call replaces the part's content
        /// rather than appending to it.
        /// </summary>
        private void GenerateSpreadsheetPrinterSettingsPart2Content(SpreadsheetPrinterSettingsPart spreadsheetPrinterSettingsPart2)
        {
            // The blob stored for this part is in the URL-safe Base64 alphabet ('-', '_'), which GetBinaryDataStream
            // (Convert.FromBase64String) rejects: the sheet takes the printer settings of the other sheet.
            var data = GetBinaryDataStream(spreadsheetPrinterSettingsPart1Data);
            // FeedData truncates the part stream before copying, so only these bytes remain in the
            // part.
            spreadsheetPrinterSettingsPart2.FeedData(data);
            // FeedData copies the bytes into the part, so this stream is closed here once it is no
            // longer needed.
            data.Close();
        }
    }
}
