using System;
using System.Linq;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;
using Status = Lanlafen.Aldelin.Host.DORSANEX.Status;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Version numbers are unique per control program, so clones and updates must never reuse a number
/// already taken under the same program.
/// </summary>
[Index(nameof(VersionOfControlProgram.VersionNumber), nameof(VersionOfControlProgram.ControlProgram), Unique = true)]
[Title("title_versionOfControlProgram")]
[HierarchyRoot]
public class VersionOfControlProgram : Version, IHistoryOwner
{
  #region Properties

  [Field]
  [NotNullConstraint]
  [IgnoreHistory]
  public ReferenceBookOfControlPrograms ControlProgram { get; private set; }

  [Field]
  [RangeConstraint(Min = 1)]
  [Title("title_numberOfProducts")]
  public int NumberOfProducts { get; set; }

  /// <summary>
  /// Основной файл программы для ЧПУ.
  /// </summary>
  [Field]
  [Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
  [Title("title_controlProgramFile")]
  public File File { get; set; }

  /// <summary>
  /// Имя файла
  /// </summary>
  [Field]
  [Title("title_fileName")]
  public string FileName { get; set; }

  /// <summary>
  /// Формат файла
  /// </summary>
  [Field]
  [Title("title_fileFormat")]
  public FileFormat FileFormat { get; set; }

  /// <summary>
  /// Дата модификации файла
  /// </summary>
  [Field(DefaultValue = null)]
  [IgnoreReadOnly]
  [Title("title_fileModificationDate")]
  public DateTimeOffset? FileModificationDate { get; set; }

  /// <summary>
  /// Управляющие программы подпрограмм, привязанных к данной версии программы по ЧПУ
  /// </summary>
  [Field]
  [Association(PairTo = nameof(VersionOfControlProgram), OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
  [Title("title_linkedSubprograms")]
  public DORSANEXEntitySet<SubprogramToControlProgramVersionLink> LinkedSubprograms { get; private set; }

  /// <summary>
  /// Наборы параметров, привязанные к данной версии программы по ЧПУ
  /// </summary>
  [Field]
  [Association(PairTo = nameof(VersionOfControlProgram), OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
  [Title("title_linkedParameterSets")]
  public DORSANEXEntitySet<VersionOfControlProgramToParametersSetLink> LinkedParameterSets { get; private set; }

  /// <summary>
  /// Определяет, является ли данная версия ПЧ принятой на производстве.
  /// </summary>
  [Field]
  [Title("title_isAcceptedProgramVersion")]
  public bool IsAccepted { get; set; }

  /// <summary>
  /// Computed in memory only. Queries can use it because ControlProgramVersionCompilers supplies
  /// the same format as a query expression, e.g. "Mill A #3". Keep the two in step.
  /// </summary>
  public string Name
  {
    get { return $"{ControlProgram.Name} #{VersionNumber}"; }
  }
  #endregion

  #region Methods

  /// <summary>
  /// The old file is removed only after the new one is assigned, so the association never points at
  /// a removed entity. Passing the current file again would remove it.
  /// </summary>
  public void SetFile(File file)
  {
    var oldFile = File;
    File = file;
    oldFile?.Remove();
  }

  /// <summary>
  /// Если новый статус неактивный, то с версии снимается пометка isAccepted.
  /// </summary>
  /// <param name="newVersionStatus">Новый статус версии.</param>
  public override void SetVersionStatus(Status newVersionStatus)
  {
    // The base call runs status validation first. If that throws, the acceptance mark stays
    // untouched.
    base.SetVersionStatus(newVersionStatus);
    if (newVersionStatus == Status.NotActive) {
      IsAccepted = false;
    }
  }

  public void SetDeploymentMark(bool mark)
  {
    // An inactive version cannot be marked as accepted, but the mark can always be cleared.
    if (mark && VersionStatus == Status.NotActive)
      throw new InvalidOperationException(ResourceManager.GetString("cantMarkInactiveVersionAsDeployed"));

    // The scope allows writing IsAccepted even when the entity is otherwise read-only.
    using (new IgnoreReadonlyScope())
      IsAccepted = mark;
  }

  #region Implemented interfaces

  #region IVersion

  /// <summary>
  /// Создает копию версии управляющей программы.
  /// </summary>
  /// <returns>Копия версии.</returns>
  public override IVersion GetVersionClone()
  {
    // The clone takes the next free number of the same program, keeping the unique index on number
    // and program satisfied.
    return new VersionOfControlProgram(this, ControlProgram.GetNextVersionNumber());
  }
  #endregion


  #region IModeled<VersionOfControlProgramModel>

  /// <summary>
  /// Обновить данные версии управляющей программы из <see cref="VersionOfControlProgramModel"/>.
  /// </summary>
  /// <param name="model">Модель данными, на основе которых осуществляется обновление.</param>
  public void Update(VersionOfControlProgramModel model)
  {
    VersionNumber     = model.Number;
    NumberOfProducts  = model.NumberOfProducts;
    // The status is applied last, so validation sees the already updated number.
    SetVersionStatus(model.Status);
  }
  #endregion


  #region IModeled<VersionOfControlProgramXml>

  /// <summary>
  /// Обновить данные версии управляющей программы из Xml.
  /// </summary>
  /// <param name="controlProgramVersionXml">Xml-модель данными, на основе которых осуществляется обновление.</param>
  public void Update(ControlProgramVersionXml controlProgramVersionXml)
  {
    VersionNumber     = controlProgramVersionXml.Number;
    VersionDescription = controlProgramVersionXml.Description;
    NumberOfProducts  = controlProgramVersionXml.NumberOfProducts;
    // A blank file name in the XML leaves the file, name and path alone. A file name without a
    // path updates only the name and keeps the existing file.
    if (!string.IsNullOrWhiteSpace(controlProgramVersionXml.FileName))
    {
      var oldFile = File;
      FileName     = controlProgramVersionXml.FileName;
      if (!string.IsNullOrWhiteSpace(controlProgramVersionXml.FilePath))
      {
        File       = new File(controlProgramVersionXml.FilePath, controlProgramVersionXml.FileBody);
        oldFile?.Remove();
      }
    }
    SetVersionStatus(controlProgramVersionXml.Status);
  }
  #endregion
  #endregion
  #endregion

  #region Overrides

  protected override IVersionedObject GetOwner()
  {
    return ControlProgram;
  }

  protected override void ValidateVersionStatusChange(Status oldVersionStatus, Status newVersionStatus)
  {
    base.ValidateVersionStatusChange(oldVersionStatus, newVersionStatus);
    if (newVersionStatus==Status.Active)
    {
      // The query also sees this version itself, so activating a version that is already active
      // fails too.
      var isAnotherVersionActive = ControlProgram.Versions.Any(v => v.VersionStatus == Status.Active);
      if (isAnotherVersionActive)
        throw new Exception(ResourceManager.GetString("canNotActivateVersionOnlySingleVersionCanBeActive"));
    }
  }
  #endregion

  #region .ctor

  public VersionOfControlProgram(ReferenceBookOfControlPrograms controlProgram)
    : base(controlProgram.GetNextVersionNumber())
  {
    ControlProgram  = controlProgram;
    // At least 1 is required by the range constraint on NumberOfProducts.
    NumberOfProducts = 1;
    FileName        = controlProgram.Name;
  }
  #endregion

  #region ICloneable<VersionOfControlProgram>

  /// <summary>
  /// Для копий версий архива.
  /// </summary>
  /// <param name="source">Изначальная версия.</param>
  /// <param name="version">Версия, которую принимает данный объект.</param>
  protected VersionOfControlProgram(VersionOfControlProgram source, int version)
    : base(source, version)
  {
    // The file is copied into a new File entity so the clone owns its own file, and replacing
    // one version's file does not delete the other's.
    if (source.File!=null)
      File = new File(source.File.FileName, source.File.Data);

    ControlProgram  = source.ControlProgram;
    NumberOfProducts = source.NumberOfProducts;
    FileName        = source.FileName;
    FileFormat      = source.FileFormat;
    // ToArray forces the lazy Select so the link entities are actually created. The source sets
    // are snapshotted first so they are not enumerated while new links are added.
    source.LinkedParameterSets.ToArray().Select(x =>
                                                new VersionOfControlProgramToParametersSetLink(this, x.ParametersSet)).ToArray();
    source.LinkedSubprograms.ToArray().Select(x =>
    {
      var subrogramLink = new SubprogramToControlProgramVersionLink(this, x.Subprogram);
      // Parameter-set links of each subprogram are recreated on the new subprogram link, not
      // shared with the source.
      x.ParametersSetLinks.ToArray().Select(p => new SubprogramToParametersSetLink(subrogramLink, p.ParametersSet)).ToArray();
      return subrogramLink;
    }).ToArray();
  }
  #endregion

  #region .ctor(internal)

  /// <summary>
  /// Used by the ORM when materializing stored entities.
  /// </summary>
  private VersionOfControlProgram(Session session)
    : base(session)
  {
  }
  #endregion
}
