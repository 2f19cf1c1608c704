using System.Linq;
using DORSANEX.Core.Repository;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Simple model for report setting in diagnostic module view page
    /// </summary>
    public class SimpleReportSettingModel
    {
        public long Id { get; set; }

        public System.Guid ReportTemplateId { get; set; }

        public string Name { get; set; }

        public string ReportTemplateName { get; set; }

        public string ReportTemplateDescription { get; set; }

        public ReportType ReportType { get; set; }

        /// <summary>
        /// First throws when no template info matches ReportTemplateId; a missing Excel template
        /// only changes name, description and type.
        /// </summary>
        public SimpleReportSettingModel(ExcelReportSetting excelReportSetting, IRepository<ReportTemplateInfo> templateInfoRepository, IRepository<ExcelReportTemplate> excelReportTemplateRepository)
        {
            Id = excelReportSetting.Id;
            Name = excelReportSetting.Name;

            var reportTemplateInfo = templateInfoRepository.Get().First(t => t.Guid == excelReportSetting.ReportTemplateId);
            var currentTemplate = excelReportTemplateRepository.Get().FirstOrDefault(t => t.ReportId == excelReportSetting.ReportTemplateId);

            // excelReportSetting has already been dereferenced above, so a null value throws
            // before this check.
            if (excelReportSetting != null)
            {
                ReportTemplateId = excelReportSetting.ReportTemplateId;
                // The Excel template's own name wins; the template info name is used when no Excel
                // template exists.
                ReportTemplateName = currentTemplate?.GetActualName() ?? reportTemplateInfo.Name;
                ReportTemplateDescription = currentTemplate?.Description;
                // The type depends only on whether a matching Excel template was found: without one the
                // setting names a report template info only, an external report.
                ReportType = currentTemplate == null ? ReportType.External : ReportType.Excel;
            }
        }

        public SimpleReportSettingModel() { }
    }
}
