/*
 * Declares the persistent entities the ORM maps for Excel report templates and their overrides,
 * report settings, report template info, extra fields, stored files and saved grid profiles, plus
 * three plain classes that describe history data. Mapped properties keep no C# state of their own:
 * they read and write through GetFieldValue/SetFieldValue under the field's name. Localizable
 * properties such as Name or Caption forward to Localizations.Current, so they act on one
 * localization entity at a time. Every entity constructor first assigns its fields and then calls
 * Initialize with its own type; if anything throws, it reports the type to InitializationError and
 * rethrows.
 */
using System;

using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Orm.Weaving;
using Lanlafen.Orm.Model;

using DORSANEX.Core.Contracts;
using DORSANEX.Core.ImportExport;

using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Localization;

using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Holds the culture-specific name of an ExcelReportTemplate; the unique index pairs Name with
  /// CultureName, so one culture cannot hold the same name twice.
  /// </summary>
  [HierarchyRoot]
  [Index("Name", "CultureName", Unique = true)]
  [EntityType]
  public class ExcelReportTemplateLocalization : DORSANEXLocalization<ExcelReportTemplate>, ILocalizationData, IDisplaysText
  {
    [Field]
    [NotNullOrEmptyConstraint]
    public string Name
    {
      get { return GetFieldValue<string>("Name"); }
      set { SetFieldValue("Name", value); }
    }

    /// <summary>
    /// Only the base receives session, culture and target; Name is left unset here and must be
    /// assigned before the NotNullOrEmpty constraint on it is satisfied.
    /// </summary>
    public ExcelReportTemplateLocalization(Session session, System.Globalization.CultureInfo culture, ExcelReportTemplate target)
      : base(session, culture, target)
    {
      // Any exception from Initialize is passed to InitializationError and then rethrown with a
      // bare throw, which keeps the original stack trace; because the constructor throws, the
      // caller never gets the half-built object.
      try
      {
        Initialize(typeof(ExcelReportTemplateLocalization));
      }
      catch (Exception exception)
      {
        InitializationError(typeof(ExcelReportTemplateLocalization), exception);
        throw;
      }
    }

    /// <summary>
    /// Shows this localization's own stored Name, not the text of whatever localization is current.
    /// </summary>
    public string GetDisplayText()
    {
      return Name;
    }
  }

  /// <summary>
  /// Links a replacement template file to its ExcelReportTemplate; only FileName is required, while
  /// Owner and Name may stay empty.
  /// </summary>
  [HierarchyRoot]
  [EntityType]
  public class ExcelReportTemplateOverride : DORSANEXDomainObject
  {
    [Field]
    public ExcelReportTemplate Owner
    {
      get { return GetFieldValue<ExcelReportTemplate>("Owner"); }
      set { SetFieldValue("Owner", value); }
    }

    [Field]
    public string Name
    {
      get { return GetFieldValue<string>("Name"); }
      set { SetFieldValue("Name", value); }
    }

    [Field]
    [NotNullOrEmptyConstraint]
    public string FileName
    {
      get { return GetFieldValue<string>("FileName"); }
      set { SetFieldValue("FileName", value); }
    }

    /// <summary>
    /// A length of int.MaxValue lifts the column size limit so that whole workbook files fit.
    /// </summary>
    [Field(Length = int.MaxValue)]
    public byte[] File
    {
      get { return GetFieldValue<byte[]>("File"); }
      set { SetFieldValue("File", value); }
    }

    public ExcelReportTemplateOverride(ExcelReportTemplate owner, string name, string fileName, byte[] file)
    {
      try
      {
        // All four values are stored before Initialize runs, so Initialize already sees the entity
        // fully filled.
        Owner = owner;
        Name = name;
        FileName = fileName;
        File = file;
        Initialize(typeof(ExcelReportTemplateOverride));
      }
      catch (Exception exception)
      {
        InitializationError(typeof(ExcelReportTemplateOverride), exception);
        throw;
      }
    }
  }

  /// <summary>
  /// An abstract base for report settings that belong to a widget; the constructor is internal, so
  /// subclasses can only be declared in this assembly.
  /// </summary>
  [HierarchyRoot]
  [EntityType]
  public abstract class ReportSetting : DORSANEXDomainObject, IDPALocalizable<ReportSettingLocalization>
  {
    /// <summary>
    /// The setter is private and is called only by the constructor, so the widget name is fixed
    /// when the entity is created; it must not be null but may be empty.
    /// </summary>
    [Field]
    [NotNullConstraint]
    public string WidgetName
    {
      get { return GetFieldValue<string>("WidgetName"); }
      private set { SetFieldValue("WidgetName", value); }
    }

    /// <summary>
    /// Stored as a bare Guid rather than an entity reference, so no association rule ties it to a
    /// template row.
    /// </summary>
    [Field]
    public Guid ReportTemplateId
    {
      get { return GetFieldValue<Guid>("ReportTemplateId"); }
      set { SetFieldValue("ReportTemplateId", value); }
    }

    [LocalizableField()]
    [NotNullOrEmptyConstraint]
    public string Name
    {
      // Not stored on this entity: the value lives in the localization that Localizations.Current
      // returns, and a null Localizations throws NullReferenceException here.
      get { return Localizations.Current.Name; }
      set { Localizations.Current.Name = value; }
    }

    [Field]
    public DORSANEXLocalizationSet<ReportSettingLocalization> Localizations
    {
      get { return GetFieldValue<DORSANEXLocalizationSet<ReportSettingLocalization>>("Localizations"); }
      private set { SetFieldValue("Localizations", value); } 
    }

    /// <summary>
    /// Forwards to the current localization in the same way as Name, so each culture can have its
    /// own output file name template.
    /// </summary>
    [LocalizableField()]
    [NotNullOrEmptyConstraint]
    public string OutputFileNameTemplate
    {
      get { return Localizations.Current.OutputFileNameTemplate; }
      set { Localizations.Current.OutputFileNameTemplate = value; }
    }

    internal ReportSetting(string widgetName)
    {
      try
      {
        WidgetName = widgetName;
        Initialize(typeof(ReportSetting));
      }
      catch (Exception exception)
      {
        InitializationError(typeof(ReportSetting), exception);
        throw;
      }
    }
  }

  /// <summary>
  /// Describes a report template by Guid and BuilderGuid, with a Filters string and a localizable
  /// Name.
  /// </summary>
  [HierarchyRoot]
  [EntityType]
  public class ReportTemplateInfo : DORSANEXDomainObject, IDPALocalizable<ReportTemplateInfoLocalization>
  {
    [Field]
    public Guid Guid
    {
      get { return GetFieldValue<Guid>("Guid"); }
      set { SetFieldValue("Guid", value); }
    }

    [Field]
    public Guid BuilderGuid
    {
      get { return GetFieldValue<Guid>("BuilderGuid"); }
      set { SetFieldValue("BuilderGuid", value); }
    }

    [Field]
    public string Filters
    {
      get { return GetFieldValue<string>("Filters"); }
      set { SetFieldValue("Filters", value); }
    }

    [Field]
    public DORSANEXLocalizationSet<ReportTemplateInfoLocalization> Localizations
    {
      get { return GetFieldValue<DORSANEXLocalizationSet<ReportTemplateInfoLocalization>>("Localizations"); }
      private set { SetFieldValue("Localizations", value); }
    }

    /// <summary>
    /// Unlike ReportSetting.Name this carries no NotNullOrEmpty constraint, so a localization may
    /// leave the name empty.
    /// </summary>
    [LocalizableField]
    public string Name
    {
      get { return Localizations.Current.Name; }
      set { Localizations.Current.Name = value; }
    }

    public ReportTemplateInfo(Session session)
      : base(session)
    {
      try
      {
        Initialize(typeof(ReportTemplateInfo));
      }
      catch (Exception exception)
      {
        InitializationError(typeof(ReportTemplateInfo), exception);
        throw;
      }
    }
  }

  /// <summary>
  /// Stores the per-culture Name of a ReportTemplateInfo; the constructor passes session, culture
  /// and target to the base and sets nothing else.
  /// </summary>
  [HierarchyRoot]
  [EntityType]
  public class ReportTemplateInfoLocalization : DORSANEXLocalization<ReportTemplateInfo>, ILocalizationData
  {
    [Field]
    public string Name
    {
      get { return GetFieldValue<string>("Name"); }
      set { SetFieldValue("Name", value); }
    }

    public ReportTemplateInfoLocalization(Session session, System.Globalization.CultureInfo culture, ReportTemplateInfo target) : base(session, culture, target)
    {
      try
      {
        Initialize(typeof(ReportTemplateInfoLocalization));
      }
      catch (Exception exception)
      {
        InitializationError(typeof(ReportTemplateInfoLocalization), exception);
        throw;
      }
    }
  }

  /// <summary>
  /// The unique index on Name plus OwnerType lets two extra fields share a name only if their owner
  /// types differ.
  /// </summary>
  [HierarchyRoot]
  [Index("Name", "OwnerType", Unique = true)]
  [EntityType]
  public class ExtraField : DORSANEXDomainObject, IDPALocalizable<ExtraFieldLocalization>, IDisplaysText
  {
    [LocalizableField]
    [NotNullOrEmptyConstraint]
    public string Caption
    {
      get { return Localizations.Current.Caption; }
      set { Localizations.Current.Caption = value; }
    }

    /// <summary>
    /// Limited to 25 characters and required; this is the key part of the name, and the
    /// user-visible text is Caption.
    /// </summary>
    [Field(Length = 25)]
    [NotNullOrEmptyConstraint]
    public string Name
    {
      get { return GetFieldValue<string>("Name"); }
      set { SetFieldValue("Name", value); }
    }

    [Field]
    public ExtraFieldOwnerType OwnerType
    {
      get { return GetFieldValue<ExtraFieldOwnerType>("OwnerType"); }
      set { SetFieldValue("OwnerType", value); }
    }

    [Field]
    public ExtraFieldType Type
    {
      get { return GetFieldValue<ExtraFieldType>("Type"); }
      set { SetFieldValue("Type", value); }
    }

    [Field]
    public ExtraFieldState State
    {
      get { return GetFieldValue<ExtraFieldState>("State"); }
      set { SetFieldValue("State", value); }
    }

    [Field]
    public DORSANEXLocalizationSet<ExtraFieldLocalization> Localizations
    {
      get { return GetFieldValue<DORSANEXLocalizationSet<ExtraFieldLocalization>>("Localizations"); }
      private set { SetFieldValue("Localizations", value); }
    }

    /// <summary>
    /// Returns Caption, which comes from the current localization, so the text shown depends on
    /// which localization Current yields.
    /// </summary>
    public string GetDisplayText()
    {
      return Caption;
    }

    public ExtraField()
    {
      try
      {
        Initialize(typeof(ExtraField));
      }
      catch (Exception exception)
      {
        InitializationError(typeof(ExtraField), exception);
        throw;
      }
    }
  }

  /// <summary>
  /// Keeps the caption of an ExtraField for one culture; the caption is required here too.
  /// </summary>
  [HierarchyRoot]
  [EntityType]
  public class ExtraFieldLocalization : DORSANEXLocalization<ExtraField>, ILocalizationData, IDisplaysText
  {
    [Field]
    [NotNullOrEmptyConstraint]
    public string Caption
    {
      get { return GetFieldValue<string>("Caption"); }
      set { SetFieldValue("Caption", value); }
    }

    public ExtraFieldLocalization(Session session, System.Globalization.CultureInfo culture, ExtraField target)
      : base(session, culture, target)
    {
      try
      {
        Initialize(typeof(ExtraFieldLocalization));
      }
      catch (Exception exception)
      {
        InitializationError(typeof(ExtraFieldLocalization), exception);
        throw;
      }
    }

    /// <summary>
    /// Returns this localization's stored Caption directly, with no detour through
    /// Localizations.Current.
    /// </summary>
    public string GetDisplayText()
    {
      return Caption;
    }
  }

  /// <summary>
  /// Stores a file as its bare name, its full contents and a hash of those contents; the history
  /// attributes mark FileName and Data for history.
  /// </summary>
  [HierarchyRoot]
  [EntityType]
  [Title("title_file")]
  public class File : DORSANEXDomainObject
  {
    [Field]
    [NotNullConstraint]
    [HistoryField]
    [Title("title_fileName")]
    public string FileName
    {
      get { return GetFieldValue<string>("FileName"); }
      internal set { SetFieldValue("FileName", value); }
    }

    [Field(Length = int.MaxValue)]
    [NotNullConstraint]
    [HistoryField]
    public byte[] Data
    {
      get { return GetFieldValue<byte[]>("Data"); }
      private set { SetFieldValue("Data", value); }
    }

    /// <summary>
    /// The setter is private and only the constructor assigns Hash, together with Data, so the hash
    /// is computed from the same bytes that are stored.
    /// </summary>
    [Field]
    public ulong Hash
    {
      get { return GetFieldValue<ulong>("Hash"); }
      private set { SetFieldValue("Hash", value); }
    }

    /// <summary>
    /// Uses Session.Current for the session and chains to the constructor that takes a session,
    /// where the name, data and hash are set.
    /// </summary>
    public File(string fileName, byte[] data) : this(Session.Current, fileName, data)
    {
      try
      {
        Initialize(typeof(File));
      }
      catch (Exception exception)
      {
        InitializationError(typeof(File), exception);
        throw;
      }
    }

    public File(Session session, string fileName, byte[] data) : base(session)
    {
      try
      {
        // Path.GetFileName removes any directory part, for example "C:\docs\report.xlsx" is stored
        // as "report.xlsx".
        FileName = System.IO.Path.GetFileName(fileName);
        Data = data;
        Hash = FileHelper.CalculateHash(data);
        Initialize(typeof(File));
      }
      catch (Exception exception)
      {
        InitializationError(typeof(File), exception);
        throw;
      }
    }
  }

  /// <summary>
  /// A saved grid layout for one user; the unique index on GridKey, Name and Owner stops a user
  /// from saving two profiles with the same name for one grid.
  /// </summary>
  [HierarchyRoot]
  [Index("GridKey", "Name", "Owner", Unique = true)]
  [EntityType]
  public class GridProfile : Entity, IIdContainer
  {
    /// <summary>
    /// Unlike the other properties, the key is a plain auto-property and does not go through
    /// GetFieldValue/SetFieldValue.
    /// </summary>
    [Field, Key]
    public long Id
    {
      get; set;
    }

    [Field(Nullable = false, Length = 1024)]
    [NotNullOrEmptyConstraint]
    public string GridKey
    {
      get { return GetFieldValue<string>("GridKey"); }
      private set { SetFieldValue("GridKey", value); }
    }

    [Field(Nullable = false, Length = 1024)]
    [NotNullOrEmptyConstraint]
    public string Name
    {
      get { return GetFieldValue<string>("Name"); }
      private set { SetFieldValue("Name", value); }
    }

    [Field(Nullable = false)]
    [NotNullOrEmptyConstraint]
    public string Data
    {
      get { return GetFieldValue<string>("Data"); }
      private set { SetFieldValue("Data", value); }
    }

    [Field]
    public bool Global
    {
      get { return GetFieldValue<bool>("Global"); }
      private set { SetFieldValue("Global", value); }
    }

    /// <summary>
    /// Owner is non-nullable, and the association sets Cascade for OnOwnerRemove and Deny for
    /// OnTargetRemove.
    /// </summary>
    [Field(Nullable = false)]
    [Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Deny)]
    public Security.User Owner
    {
      get { return GetFieldValue<Security.User>("Owner"); }
      private set { SetFieldValue("Owner", value); }
    }

    public GridProfile(string gridKey, string name, string data, bool global,
      Security.User owner)
    {
      try
      {
        GridKey = gridKey;
        Name = name;
        Data = data;
        Global = global;
        Owner = owner;
        Initialize(typeof(GridProfile));
      }
      catch (Exception exception)
      {
        InitializationError(typeof(GridProfile), exception);
        throw;
      }
    }
  }

  /// <summary>
  /// A plain class with no ORM attributes, so it is not mapped; it describes one entity taken from
  /// history as an id, a type name and an array of field values.
  /// </summary>
  public class HistoryEntity
  {
    /// <summary>
    /// Идентификатор сущности.
    /// </summary>
    public long Id
    {
      get; set;
    }

    /// <summary>
    /// Признак известности типа. Если <see langword="true" />, тип не известен.
    /// </summary>
    public bool Unknown
    {
      get; set;
    }

    /// <summary>
    /// Полное название типа.
    /// </summary>
    public string TypeName
    {
      get; set;
    }

    /// <summary>
    /// Свойства объекта.
    /// </summary>
    public HistoryEntityField[] Fields
    {
      get; set;
    }
  }

  public class HistoryEntityField
  {
    /// <summary>
    /// Название свойства.
    /// </summary>
    public string FieldName
    {
      get; set;
    }

    /// <summary>
    /// Значение свойства.
    /// </summary>
    public object Value
    {
      get; set;
    }
  }

  /// <summary>
  /// Carries an enum value from history as two strings, the type name and the value text, with no
  /// reference to the enum type itself.
  /// </summary>
  public class HistoryEnum
  {
    public string TypeName
    {
      get; set;
    }

    public string Value
    {
      get; set;
    }
  }
}
