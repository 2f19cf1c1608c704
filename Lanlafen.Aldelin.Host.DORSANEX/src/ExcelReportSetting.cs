using System;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ExcelReportSetting : ReportSetting
  {
    /// <summary>
    /// The template id is set before Initialize so that checks run during initialization already
    /// see it.
    /// </summary>
    public ExcelReportSetting(string widgetName, Guid reportTemplateId) : base(widgetName)
      {
        try
        {
          ReportTemplateId = reportTemplateId;
          Initialize(typeof(ExcelReportSetting));
        }
        catch (Exception exception)
        {
          InitializationError(typeof(ExcelReportSetting), exception);
          throw;
        }
      }

    /// <summary>
    /// Takes the template, name and output file name of an edited setting (the file name already filtered by the caller).
    /// </summary>
    public void Update(ReportSettingModel model, string outputFileName)
    {
      ReportTemplateId = model.ReportTemplateId;
      Name = model.Name;
      OutputFileNameTemplate = outputFileName;
    }
  }
}
