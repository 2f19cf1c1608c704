/*
 * Data initializer that, on module initialization, hands the key "AnalysisOfSummaryOutputTemplate"
 * to CreatePredefinedTemplate on the injected predefined Excel template service. Both services
 * come in through the constructor, and OnStart does nothing.
 */
using System;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [DataInitializer("AnalysisOfSummaryOutputReportInitializer")]
    public class AnalysisOfSummaryOutputReportInitializer : IDataInitializer
    {
        readonly Guid reportGuid = new Guid("A2E6792F-0EDA-4C6B-A0F2-F29302590E65");

        private readonly ExcelReportService reportService;
        private readonly IPredefinedExcelTemplateService templateService;

        public void OnInitialize()
        {
            // The second argument is passed as true. Its effect lies inside the template service,
            // and the other report initializers pass the same value.
            templateService.CreatePredefinedTemplate("AnalysisOfSummaryOutputTemplate", true);
        }

        public void OnStart()
        {
        }

        public AnalysisOfSummaryOutputReportInitializer(
            ExcelReportService reportService, 
            IPredefinedExcelTemplateService templateService)
        {
            this.reportService = reportService;
            this.templateService = templateService;
        }
    }
}
