/*
 * Writes localized names onto stored predefined Excel templates and their report settings. It
 * gathers the InnerGuids of all predefined models and loads the matching ExcelReportTemplate rows
 * into a dictionary keyed by InnerGuid. For each model that has a row, it passes a lambda to
 * LocalizationManager.ExecuteForSupportedLanguages. The lambda translates the model's ResourceName
 * and assigns the result to the template and to every ExcelReportSetting whose ReportTemplateId
 * equals the template's ReportId.
 */
using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using DocumentFormat.OpenXml.Bibliography;
using DORSANEX.Core.Localization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;
using ExcelReportTemplate = Lanlafen.Aldelin.Host.DORSANEX.ExcelReportTemplate;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [DataInitializer("ExcelTemplateLocalizedNames")]
    public class ExcelTemplateLocalizedNamesInitializer : IDataInitializer
    {
        private readonly ILocalizationService<ReportResources> localizer;

        public void OnInitialize()
        {
            var models = PredefinedExcelReportTemplates.PredefinedModels;

            var innerGuids = models.Select(model => model.InnerGuid).ToArray();

            // ToDictionary throws if two stored templates share one InnerGuid.
            var templates = Query
                .All<ExcelReportTemplate>()
                .Where(template => innerGuids.Contains(template.InnerGuid))
                .ToDictionary(template => template.InnerGuid, template => template);

            foreach (var model in models)
            {
                // Models that have no stored template are skipped silently.
                if (templates.TryGetValue(model.InnerGuid, out var template))
                {
                    // ExecuteForSupportedLanguages decides how often and in which setting the
                    // lambda runs. The settings query is rebuilt on each run.
                    LocalizationManager.ExecuteForSupportedLanguages(() =>
                    {
                        var name = localizer.Translate(model.ResourceName);

                        template.Name = name;

                        foreach (var settings in Query
                            .All<ExcelReportSetting>()
                            .Where(settings => settings.ReportTemplateId == template.ReportId))
                        {
                            settings.Name = name;
                        }
                    });
                }
            }
        }

        public void OnStart()
        {
            
        }

        public ExcelTemplateLocalizedNamesInitializer(ILocalizationService<ReportResources> localizer)
        {
            this.localizer = localizer;
        }
    }
}
