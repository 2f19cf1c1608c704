/*
 * On module initialization, asks the injected Excel report service to delete the template
 * identified by reportGuid. OnStart does nothing.
 */
using System;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [DataInitializer("RemoveLineLotInfoTableTemplateReportInitializer")]
    public class RemoveLineLotInfoTableTemplateReportInitializer : IDataInitializer
    {
        readonly Guid reportGuid = new Guid("9A5EDC77-B812-4BC7-AC9C-2DF639AA1BF7");

        private readonly ExcelReportService reportService;

        public void OnInitialize()
        {
            // Runs on every initialization call, and what happens when no template has this GUID
            // depends on DeleteTemplate.
            reportService.DeleteTemplate(reportGuid);
        }

        public void OnStart()
        {
        }

        public RemoveLineLotInfoTableTemplateReportInitializer(ExcelReportService reportService)
        {
            this.reportService = reportService;
        }
    }
}
