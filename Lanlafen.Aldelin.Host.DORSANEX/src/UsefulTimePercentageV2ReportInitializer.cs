/*
 * Data initializer that, on module initialization, passes the key "UsefulTimePercentageV2Template"
 * and true to CreatePredefinedTemplate on the injected template service. OnStart does nothing.
 */
using DORSANEX.Core.Repository;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [DataInitializer("UsefulTimePercentageV2ReportInitializer")]
    public class UsefulTimePercentageV2ReportInitializer : IDataInitializer
    {
        private readonly ExcelReportService reportService;
        private readonly IPredefinedExcelTemplateService templateService;

        public void OnInitialize()
        {
            // The key must match one of the template service's predefined template keys.
            templateService.CreatePredefinedTemplate("UsefulTimePercentageV2Template", true);
        }

        public void OnStart()
        {
        }

        public UsefulTimePercentageV2ReportInitializer(
            ExcelReportService reportService, 
            IPredefinedExcelTemplateService templateService)
        {
            this.reportService = reportService;
            this.templateService = templateService;
        }
    }
}
