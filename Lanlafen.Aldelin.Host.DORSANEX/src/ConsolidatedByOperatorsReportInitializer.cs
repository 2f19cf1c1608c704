/*
 * Data initializer that, on module initialization, passes the key
 * "ConsolidatedReportByOperatorsTemplate" and true to CreatePredefinedTemplate on the injected
 * template service. OnStart does nothing, and the services come in through the constructor.
 */
using System;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [DataInitializer("ConsolidatedByOperatorsReportInitializer")]
    public class ConsolidatedByOperatorsReportInitializer : IDataInitializer
    {
        readonly Guid reportGuid = new Guid("7F420C9B-1058-4CCD-BBF8-5465D7D3AA64");

        private readonly ExcelReportService reportService;
        private readonly IPredefinedExcelTemplateService templateService;

        public void OnInitialize()
        {
            // The key string must match whatever the template service uses to look up its
            // predefined templates.
            templateService.CreatePredefinedTemplate("ConsolidatedReportByOperatorsTemplate", true);
        }

        public void OnStart()
        {
        }

        public ConsolidatedByOperatorsReportInitializer(
            ExcelReportService reportService, 
            IPredefinedExcelTemplateService templateService)
        {
            this.reportService = reportService;
            this.templateService = templateService;
        }
    }
}
