using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// MaintenanceProfile
/// </summary>
[HierarchyRoot]
[Title("title_maintenanceProfile")]
public class MaintenanceProfile : DORSANEXDomainObject, IMediaFileOwner
{
  /// <summary>
  /// Название
  /// </summary>
  [Field, Title("title_name")]
  public string Name { get; set; } = null!;

  /// <summary>
  /// Описание  
  /// </summary>
  [Field, Title("title_description")]
  public string Description { get; set; } = null!;
  
  /// <summary>
  /// Правила регламента
  /// </summary>
  [Field, Association(PairTo = nameof(MaintenanceRule.MaintenanceProfile), OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Deny)]
  public DORSANEXEntitySet<MaintenanceRule> Rules { get; set; }
    
  /// <summary>
  /// To which Equipment this rule is applied
  /// </summary>
  [Field, Association(OnOwnerRemove = OnRemoveAction.Deny, OnTargetRemove = OnRemoveAction.Deny), Title("title_equipment")]
  public DORSANEXEntitySet<Equipment> WorkCenters { get; set; } = null!;
  
  /// <summary>
  /// Медиа файлы 
  /// </summary>
  [Field]
  public DORSANEXEntitySet<MediaFile> MediaFiles { get; private set; } = null!;

  /// <summary>
  /// Default constructor.
  /// </summary>
  public MaintenanceProfile()
  {
  }

  #region System constructors

  // Constructors for deserialization/serialization purposes
  protected MaintenanceProfile(SerializationInfo info, StreamingContext context)
    : base(info, context)
  {
  }

  // System constructor
  protected MaintenanceProfile(Session session, EntityState state)
    : base(session, state)
  {
  }

  #endregion
}
