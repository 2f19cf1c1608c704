/*
 * Data initializer that, on module initialization, calls CreatePredefinedTemplate with the key
 * "PlanActualAnalysisV2Template" and true on the injected template service. OnStart does nothing,
 * and both services come from the constructor.
 */
using System;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [DataInitializer("PlanActualV2ReportInitializer")]
    public class PlanActualV2ReportInitializer : IDataInitializer
    {
        readonly Guid reportGuid = new Guid("CB3596E5-2358-435D-ADF4-0CB7EFC3AD29");

        private readonly ExcelReportService reportService;
        private readonly IPredefinedExcelTemplateService templateService;

        public void OnInitialize()
        {
            // The key names the predefined template that the service should create, and it must
            // match the service's own keys.
            templateService.CreatePredefinedTemplate("PlanActualAnalysisV2Template", true);
        }

        public void OnStart()
        {
        }

        public PlanActualV2ReportInitializer(
            ExcelReportService reportService, 
            IPredefinedExcelTemplateService templateService)
        {
            this.reportService = reportService;
            this.templateService = templateService;
        }
    }
}
