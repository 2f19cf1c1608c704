/*
 * Registers the predefined Excel report templates through the template service, once from
 * OnInitialize with the last flag true and again from OnStart with it false inside a system
 * session. OnStart then gives a ReportId to each template that lacks one.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Localization;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[DataInitializer("ExcelTemplates")]
public class ExcelTemplateInitializer : IDataInitializer
{
  private readonly IPredefinedExcelTemplateService templateService;
  private readonly ISystemSessionExecutor systemSessionExecutor;

  public ExcelTemplateInitializer(IPredefinedExcelTemplateService templateService, ISystemSessionExecutor systemSessionExecutor)
  {
    this.templateService = templateService;
    this.systemSessionExecutor = systemSessionExecutor;
  }

  public void OnInitialize()
  {
    foreach (var model in PredefinedExcelReportTemplates.PredefinedModels)
    {
      templateService.CreatePredefinedTemplate(model.InnerGuid, model.ResourceName, model.FileName, model.Widgets, true);
    }
  }

  public void OnStart()
  {
    systemSessionExecutor.Execute(() =>
    {
      foreach (var model in PredefinedExcelReportTemplates.PredefinedModels)
      {
        templateService.CreatePredefinedTemplate(model.InnerGuid, model.ResourceName, model.FileName, model.Widgets, false);
      }

      // ToArray loads every template first, so the Guid.Empty check runs in memory.
      var templates = Query.All<ExcelReportTemplate>().ToArray().Where(t => t.ReportId == Guid.Empty);

      foreach (var template in templates)
      {
        // A template takes its InnerGuid as its ReportId when it has one; only templates whose
        // InnerGuid is also empty get a random new id.
        template.ReportId = template.InnerGuid == Guid.Empty ? Guid.NewGuid() : template.InnerGuid;
      }

    });
  }
}
