/*
 * Makes sure the predefined Excel report template with the fixed GUID exists and has a matching
 * report template info record. The predefined model is looked up by that GUID, and the Excel
 * template is created through the template service if it is absent. The template's ReportId is
 * then used to look up a ReportTemplateInfo. Only when none exists is a DTO with the template's
 * localized names added through the scoped repository executor.
 */
using System;
using System.Linq;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Шаблон отчета "Информация о состоянии рабочих центров по сменам"
    /// </summary>
    [DataInitializer("WorkCenterStatesByShiftsReportTemplate-c116b6604785")]
    public class WorkCenterStatesByShiftsReportTemplateInitializer : IDataInitializer
    {
        #region Члены

        private readonly IPredefinedExcelTemplateService templateService;
        private readonly IInScopeExecutor<IRepository<ReportTemplateInfoDto>> executor;
        /// <summary>
        /// Fixed identifier of the predefined model handled here; if no entry in the predefined
        /// models list has it, initialization does nothing.
        /// </summary>
        private readonly Guid reportGuid = new Guid("CDB33D3D-28B6-487D-AB12-CE11421D6E8A");

        #endregion

        #region Логика

        private static ExcelReportTemplate GetTemplate(Guid reportGuid)
        {
            // SingleOrDefault throws if more than one template carries the same GUID.
            return Query.All<ExcelReportTemplate>().SingleOrDefault(reportTemplate => reportTemplate.InnerGuid == reportGuid);
        }

        private void InitializeData()
        {
            var model = PredefinedExcelReportTemplates.PredefinedModels.FirstOrDefault(model => model.InnerGuid == reportGuid);
            if (model != null)
            {
                var report = GetTemplate(model.InnerGuid);
                if (report == null)
                {
                    // reloadEmpty is passed so the template is created here; the record is then
                    // read again because the service does not return it.
                    templateService.CreatePredefinedTemplate(model.InnerGuid, model.ResourceName, model.FileName, model.Widgets, reloadEmpty: true);
                    report = GetTemplate(model.InnerGuid);
                }

                // Still null when creation produced no record with this GUID; no info record is
                // added then.
                if (report == null)
                {
                    return;
                }

                var reportId = report.ReportId;

                var templateInfo = Query.All<ReportTemplateInfo>().SingleOrDefault(reportTemplateInfo => reportTemplateInfo.Guid == reportId);
                // An existing info record for this report id ends the run, so repeated runs add no
                // duplicate.
                if (templateInfo != null)
                {
                    return;
                }

                // Builds a map from culture name to localized name; ToDictionary throws if two
                // localizations share a culture name.
                var names = report.Localizations.ToDictionary(localization => localization.CultureName, localization => localization.Name);

                executor.Execute(service => service.Add(new ReportTemplateInfoDto
                {
                    Guid = reportId,
                    Names = names,
                    BuilderGuid = DorsanexReportBuilderId.Excel,
                    Filters = string.Empty,
                }));
            }
        }

        #endregion

        #region Реализация IDataInitializer

        /// <inheritdoc />
        public void OnInitialize()
        {
            InitializeData();
        }

        /// <inheritdoc />
        public void OnStart()
        {
        }

        #endregion

        /// <summary> 
        ///  Конструктор
        /// </summary>
        public WorkCenterStatesByShiftsReportTemplateInitializer(
            IPredefinedExcelTemplateService templateService,
            IInScopeExecutor<IRepository<ReportTemplateInfoDto>> executor
            )
        {
            this.templateService = templateService;
            this.executor = executor;
        }
    }
}
