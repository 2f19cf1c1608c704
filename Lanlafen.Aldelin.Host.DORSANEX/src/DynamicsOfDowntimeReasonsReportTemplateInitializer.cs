/*
 * Ensures that the predefined Excel template identified by reportGuid exists and has a matching
 * ReportTemplateInfo record. It finds the model with that InnerGuid in
 * PredefinedExcelReportTemplates and creates the template through the template service if no
 * ExcelReportTemplate has that InnerGuid yet. It then reads the template back. Only when no
 * ReportTemplateInfo has the template's ReportId as its Guid does it add a ReportTemplateInfoDto,
 * built from the template's localized names, through the repository run by the in-scope executor.
 * Once the info record exists, later runs add nothing.
 */
using System;
using System.Linq;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Repository;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [DataInitializer("DynamicsOfDowntimeReasonsReportTemplate-1442d1f381b5")]
    public class DynamicsOfDowntimeReasonsReportTemplateInitializer : IDataInitializer
    {
        private readonly Guid reportGuid = new Guid("E556D8A0-095B-4EF4-90C2-0DA4165ABD09");

        private readonly IPredefinedExcelTemplateService templateService;
        private readonly IInScopeExecutor<IRepository<ReportTemplateInfoDto>> executor;

        /// <summary>
        /// Returns null when no template has this InnerGuid, and SingleOrDefault throws if two do.
        /// </summary>
        private ExcelReportTemplate GetTemplate(Guid reportGuid) => 
            Query.All<ExcelReportTemplate>().SingleOrDefault(reportTemplate => reportTemplate.InnerGuid == reportGuid);

        #region Initialize Data

        private void InitializeData()
        {
            var matchedModel = PredefinedExcelReportTemplates
                .PredefinedModels.FirstOrDefault(model => model.InnerGuid == reportGuid);

            // If the GUID is not among the predefined models, the method does nothing at all.
            if (matchedModel != null)
            {
                var template = GetTemplate(matchedModel.InnerGuid);
                if (template == null)
                {
                    templateService.CreatePredefinedTemplate(
                        matchedModel.InnerGuid,
                        matchedModel.ResourceName,
                        matchedModel.FileName,
                        matchedModel.Widgets,
                        true);

                    // The template is looked up again by the same InnerGuid so that its ReportId
                    // and localizations can be read below.
                    template = GetTemplate(matchedModel.InnerGuid);
                }

                // A template still missing after the create call stops the method without adding
                // any info record.
                if (template == null) return;

                var reportTemplateId = template.ReportId;

                var info = Query.All<ReportTemplateInfo>()
                    .SingleOrDefault(reportTemplateInfo => reportTemplateInfo.Guid == reportTemplateId);

                if (info != null) return;

                // Maps culture name to localized name. For example, localizations for "en" and
                // "de" give two entries, and a repeated culture name makes ToDictionary throw.
                var names = template.Localizations.ToDictionary(
                    localization => localization.CultureName,
                    localization => localization.Name);

                // The DTO is built and added inside the lambda, so the repository instance is only
                // used within the scope that Execute provides.
                executor.Execute(service =>
                {
                    var reportInfo = new ReportTemplateInfoDto
                    {
                        Guid = reportTemplateId,
                        Names = names,
                        BuilderGuid = DorsanexReportBuilderId.Excel,
                        Filters = string.Empty
                    };

                    service.Add(reportInfo);
                });
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Action on module initialization.
        /// </summary>
        public void OnInitialize()
        {
            InitializeData();
        }

        /// <summary>
        /// Action on DORSANEX start.
        /// </summary>
        public void OnStart()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DynamicsOfDowntimeReasonsReportTemplateInitializer(
            IPredefinedExcelTemplateService templateService,
            IInScopeExecutor<IRepository<ReportTemplateInfoDto>> executor)
        {
            this.templateService = templateService;
            this.executor = executor;
        }

        #endregion
    }
}
