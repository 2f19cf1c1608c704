/*
 * Contract for writing logo content into a spreadsheet drawings part.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IExcelReportLogoGenerator
    {
        void GenerateLogoContent(DocumentFormat.OpenXml.Packaging.DrawingsPart drawingsPart);
    }
}
