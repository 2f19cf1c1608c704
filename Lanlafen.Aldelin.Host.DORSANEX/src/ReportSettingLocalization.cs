/*
 * Holds the per-culture text of a ReportSetting: its name and its output file name template. Both
 * fields carry a not-null-or-empty constraint. The constructor ties the entry to a session, a
 * culture and its target setting, then calls Initialize or reports to InitializationError and
 * rethrows.
 */
using System;
using System.Globalization;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  public class ReportSettingLocalization : DORSANEXLocalization<ReportSetting>, ILocalizationData, IDisplaysText
  {
    [Field, NotNullOrEmptyConstraint]
    public string Name
    {
      get { return GetFieldValue<string>(nameof(Name)); }
      set { SetFieldValue(nameof(Name), value); }
    }

    [Field, NotNullOrEmptyConstraint]
    public string OutputFileNameTemplate
    {
      get { return GetFieldValue<string>(nameof(OutputFileNameTemplate)); }
      set { SetFieldValue(nameof(OutputFileNameTemplate), value); }
    }

    public ReportSettingLocalization(Session session, CultureInfo culture, ReportSetting target) : base(session, culture, target)
    {
      try
      {
        Initialize(typeof(ReportSettingLocalization));
      }
      catch (Exception exception)
      {
        InitializationError(typeof(ReportSettingLocalization), exception);
        throw;
      }
    }

    /// <summary>
    /// The display text is the localized Name alone; OutputFileNameTemplate is not part of it.
    /// </summary>
    public string GetDisplayText()
    {
      return this.Name;
    }
  }
}
