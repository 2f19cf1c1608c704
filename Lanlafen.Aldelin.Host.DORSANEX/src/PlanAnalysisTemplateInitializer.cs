/*
 * Data initializer bound to version 7.1 that creates one predefined Excel report template through
 * the injected IPredefinedExcelTemplateService. OnInitialize finds the model with a fixed GUID in
 * PredefinedExcelReportTemplates.PredefinedModels and passes its GUID, resource name, file name
 * and widgets to the service; OnStart does nothing.
 */
using System;
using System.Linq;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [DataInitializer(nameof(PlanAnalysisTemplateInitializer), "7.1")]
  public class PlanAnalysisTemplateInitializer: IDataInitializer
  {
    private readonly IPredefinedExcelTemplateService templateService;

    public PlanAnalysisTemplateInitializer(IPredefinedExcelTemplateService templateService)
    {
      this.templateService = templateService;
    }

    #region IDataInitializer Members

    public void OnInitialize()
    {
      var templateGuid = new Guid("50FD3F9A-D2FC-4042-870B-8B856BDC9FFC");
      // FirstOrDefault returns null when no predefined model carries this GUID.
      var template = PredefinedExcelReportTemplates.PredefinedModels.FirstOrDefault(x => x.InnerGuid == templateGuid);
      // Without a matching model, initialization ends without creating anything and without an
      // error.
      if (template != null) {
        templateService.CreatePredefinedTemplate(
          template.InnerGuid, 
          template.ResourceName, 
          template.FileName, 
          template.Widgets, 
          true);
      }
    }

    public void OnStart()
    {
    }

    #endregion
  }
}
