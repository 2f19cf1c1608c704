/*
 * Stores an Excel report template as a persisted entity: a localized name, a description, a file
 * name, the file bytes, an inner identifier, a report identifier and an optional linked override.
 * The three GetActual methods choose between the template's own values and the override's. The
 * override wins only when InnerGuid is non-empty and OverrideData is set. Name reads and writes
 * whichever entry Localizations currently points to. The internal constructor fills the file
 * fields and a new ReportId before Initialize, and on failure reports to InitializationError
 * before rethrowing.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.DORSANEX.LicenseManagement;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  public class ExcelReportTemplate : DORSANEXDomainObject, IDPALocalizable<ExcelReportTemplateLocalization>
  {
    [LocalizableField, NotNullOrEmptyConstraint]
    public string Name
    {
      // Name has no storage of its own; the same template can show different names as the current
      // localization changes.
      get { return Localizations.Current.Name; }
      set { Localizations.Current.Name = value; }
    }

    [Field]
    public DORSANEXLocalizationSet<ExcelReportTemplateLocalization> Localizations
    {
      get { return GetFieldValue<DORSANEXLocalizationSet<ExcelReportTemplateLocalization>>(nameof(Localizations)); }
      private set { SetFieldValue(nameof(Localizations), value); }
    }

    [Field]
    public string Description
    {
      get { return GetFieldValue<string>(nameof(Description)); }
      set { SetFieldValue(nameof(Description), value); }
    }

    [Field, NotNullOrEmptyConstraint]
    public string FileName
    {
      get { return GetFieldValue<string>(nameof(FileName)); }
      set { SetFieldValue(nameof(FileName), value); }
    }

    /// <summary>
    /// Length is set to int.MaxValue so the whole workbook's bytes can be held in one field.
    /// </summary>
    [Field(Length = int.MaxValue)]
    public byte[] File
    {
      get { return GetFieldValue<byte[]>(nameof(File)); }
      set { SetFieldValue(nameof(File), value); }
    }

    [Field]
    public Guid InnerGuid
    {
      get { return GetFieldValue<Guid>(nameof(InnerGuid)); }
      // Only code in this assembly can set InnerGuid, and only a non-empty value lets OverrideData
      // take effect in the GetActual methods.
      internal set { SetFieldValue(nameof(InnerGuid), value); }
    }

    [Field]
    public Guid ReportId
    {
      get { return GetFieldValue<Guid>(nameof(ReportId)); }
      set { SetFieldValue(nameof(ReportId), value); }
    }

    /// <summary>
    /// Removing the template also removes the override, while removing the override only clears
    /// the link.
    /// </summary>
    [Field,Association(PairTo = nameof(ExcelReportTemplateOverride.Owner), OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade )]
    public ExcelReportTemplateOverride OverrideData
    {
      get { return GetFieldValue<ExcelReportTemplateOverride>(nameof(OverrideData)); }
      set { SetFieldValue(nameof(OverrideData), value);}
    }

    public string GetActualName()
    {
      // Both checks are needed: with InnerGuid empty and an override attached, the template's own
      // Name is still returned.
      if (InnerGuid != Guid.Empty && OverrideData != null) return OverrideData.Name;
      else return Name;
    }

    public byte[] GetActualFileData()
    {
      if (InnerGuid != Guid.Empty && OverrideData != null) return OverrideData.File;
      else return this.File;
    }

    public string GetActualFileName()
    {
      if (InnerGuid != Guid.Empty && OverrideData != null) return OverrideData.FileName;
      else return FileName;
    }

    #region ReportTemplate data model

    internal ExcelReportTemplate(string fileName, byte[] file)
    {
      try
      {
        this.FileName = fileName;
        this.File = file;
        // Every constructed template gets a fresh ReportId; no argument supplies it.
        this.ReportId = Guid.NewGuid();

        Initialize(typeof(ExcelReportTemplate));
      }
      catch (Exception exception)
      {
        InitializationError(typeof(ExcelReportTemplate), exception);
        throw;
      }
    }

    #endregion
  }
}
