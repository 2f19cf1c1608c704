/*
 * Creates Excel report templates from multilingual names, a description and a file body, and
 * updates templates or their overrides. Each update comes as two overloads, one that changes only
 * the text and one that also replaces the file.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IExcelReportTemplateService
{
    ExcelReportTemplate CreateExcelTemplate(
        LanguageValuesModel templateNames,
        string description,
        string fileName,
        byte[] fileBody);

    void Update(
        ExcelReportTemplate template,
        string name,
        string description);

    /// <summary>
    /// Only the overload that replaces the file takes the reInitialize flag.
    /// </summary>
    void Update(
        ExcelReportTemplate template,
        string name,
        string description,
        string fileName,
        byte[] file,
        bool reInitialize);

    void UpdateOverride(ExcelReportTemplateOverride templateOverride, string name);

    void UpdateOverride(
        ExcelReportTemplateOverride templateOverride,
        string name,
        string fileName,
        byte[] file);
}
