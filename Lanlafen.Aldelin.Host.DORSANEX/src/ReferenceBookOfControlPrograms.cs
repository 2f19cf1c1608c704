/*
 * Models a control program as a reference-book entry with a unique Name, required program and
 * processing types, an optional department and channel, a localized category and comment, numbered
 * versions and links to workcenters. Two Update overloads copy values in from an edit model or
 * from an XML description. Both resolve the type references by name through XmlTaskHelper, but one
 * finds the department by id and the other by path. Version numbering and the active version come
 * from the Versions set, and removing a program first deactivates and removes each of its
 * versions.
 */
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Aldelin.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[HierarchyRoot]
[Title(Resources.Strings.title_referenceBookOfControlPrograms)]
[Index(nameof(Name), Unique = true)]
public class ReferenceBookOfControlPrograms : ReferenceBookBase, IHistoryOwner,IVersionedObject, IDPALocalizable< ReferenceBookOfControlProgramsLocalization>
{
  [Title(Resources.Strings.title_stageEquipments)]
  [Field]
  [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade, PairTo = nameof(ControlProgramToWorkcenterLink.ControlProgram))]
  public DORSANEXEntitySet<ControlProgramToWorkcenterLink> LinkedWorkcenters { get; private set; }


  /// <summary>
  /// Unlike Category and Comment, Name is stored in its own column and is not localized; the unique
  /// index rejects two programs with the same Name.
  /// </summary>
  [Title(Resources.Strings.title_name)]
  [Field]
  [NotNullOrEmptyConstraint]
  public string Name {
    get => GetFieldValue<string>(nameof(Name));
    set => SetFieldValue(nameof(Name), value);
  }

  [Field]
  public DORSANEXLocalizationSet<ReferenceBookOfControlProgramsLocalization> Localizations { get; private set; }

  [Title(Resources.Strings.title_programType)]
  [Field]
  [NotNull]
  public ReferenceBookOfControlProgramType ProgramType {
    get => GetFieldValue<ReferenceBookOfControlProgramType>(nameof(ProgramType));
    set => SetFieldValue(nameof(ProgramType), value);
  }

  [Title(Resources.Strings.title_processingType)]
  [Field]
  [NotNull]
  public ReferenceBookOfControlProgramProcessingType ProcessingType {
    get => GetFieldValue<ReferenceBookOfControlProgramProcessingType>(nameof(ProcessingType));
    set => SetFieldValue(nameof(ProcessingType), value);
  }

  [Title(Resources.Strings.title_category)]
  [Lanlafen.Aldelin.Host.Base.LocalizableField]
  public string Category {
    get => Localizations.Current.Category;
    set => Localizations.Current.Category = value;
  }

  [Title(Resources.Strings.title_department)]
  [Field]
  public DORSANEXDepartment Department {
    get => GetFieldValue<DORSANEXDepartment>(nameof(Department));
    set => SetFieldValue(nameof(Department), value);
  }
  
  [Title(Resources.Strings.title_comment)]
  [Lanlafen.Aldelin.Host.Base.LocalizableField]
  public string Comment {
    get => Localizations.Current.Comment;
    set => Localizations.Current.Comment = value;
  }
  
  [Title(Resources.Strings.title_versions)]
  [Field]
  [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade, PairTo = nameof(VersionOfControlProgram.ControlProgram))]
  public DORSANEXEntitySet<VersionOfControlProgram> Versions { get; private set; }

  [Field]
  [Title(Resources.Strings.title_channel)]
  public int? Channel {
    get => GetFieldValue<int?>(nameof(Channel));
    set => SetFieldValue(nameof(Channel), value);
  }

  public VersionOfControlProgram GetActiveVersion() => this.GetActiveVersion<ReferenceBookOfControlPrograms,VersionOfControlProgram>();

  IVersion IVersionedObject.GetActiveVersion() => GetActiveVersion();

  IEnumerable<IVersion> IVersionedObject.Versions => Versions;


  /// <summary>
  /// Returns one above the highest existing VersionNumber: versions 1 and 3 give 4, and an empty
  /// set falls back to 0 through DefaultIfEmpty, giving 1. A removed number is reused only if it
  /// was the highest.
  /// </summary>
  public int GetNextVersionNumber()
  {
    return Versions.AsEnumerable().Select(x=>x.VersionNumber).DefaultIfEmpty(0).Max()+1;
  }

  /// <summary>
  /// Copies every editable value from the model, looking up both type entries by their names and
  /// the department by Id; a null model Department clears it. Fields are assigned one at a time, so
  /// an exception in a later lookup leaves the earlier ones already changed.
  /// </summary>
  public void Update(ReferenceBookOfControlProgramsModel model)
  {
    Name = model.Name;
    ProcessingType = XmlTaskHelper.GetProgramProcessingTypeOdThrow(model.ProcessingType.Name);
    ProgramType = XmlTaskHelper.GetProgramTypeOrThrow(model.ProgramType.Name);
    Category = model.Category;
    Department = model.Department!=null ? Query.Single<DORSANEXDepartment>(model.Department.Id) : null;
    Comment = model.Comment;
    Channel = model.Channel;
  }

  /// <summary>
  /// Works like the model overload but takes the type names straight from the XML and resolves the
  /// department by its path. Channel is not assigned here, so it keeps its current value.
  /// </summary>
  public void Update(ControlProgramXml controlProgramXml)
  {
    Name = controlProgramXml.Name;
    ProcessingType = XmlTaskHelper.GetProgramProcessingTypeOdThrow(controlProgramXml.ProcessingType);
    ProgramType = XmlTaskHelper.GetProgramTypeOrThrow(controlProgramXml.ProgramType);
    Category = controlProgramXml.Category;
    Department = controlProgramXml.Department != null ? DORSANEXDepartment.GetDorsanexDepartmentByPath(controlProgramXml.Department.Path) : null;
    Comment = controlProgramXml.Comment;
  }
  
  /// <summary>
  /// Base removal runs first; the array copy lets each version be set NotActive and removed while
  /// the live Versions set changes underneath.
  /// </summary>
  protected override void OnRemoving()
  {
    base.OnRemoving();
    foreach (var version in Versions.ToArray()) {
      version.SetVersionStatus(Status.NotActive);
      version.Remove();
    }
  }

  public override string GetDisplayText() => Name;


  public ReferenceBookOfControlPrograms()
  {
  }
}
