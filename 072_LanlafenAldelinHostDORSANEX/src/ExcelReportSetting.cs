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
  }
}
