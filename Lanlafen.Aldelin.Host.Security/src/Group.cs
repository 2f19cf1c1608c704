using System;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security
{
  /// <summary>
  /// Group of the <see cref="Subject"/> related accounts.
  /// </summary>
  [Index("Name", Unique = true)]
  public sealed class Group: Subject, IDisplaysText
  {
    /// <summary>
    /// Systems group system identifier.
    /// </summary>
    public const string Administrators = "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1";

    /// <summary>
    /// Users group system identifier.
    /// </summary>
    public const string Users = "3FA3D8A9-3360-4D7D-8D6D-D2C596DAE6F2";

    /// <summary>
    /// Operators group system identifier.
    /// </summary>
    public const string OperatorsGroup = "7BF84B30-BEA7-4643-8DA5-B1F3340AE0CE";

    /// <summary>
    /// Managers group system identifier.
    /// </summary>
    public const string ManageGroup = "1E3528D7-B9BA-4252-97BE-5745B61BA2EB";

    /// <summary>
    /// Technologists group system identifier.
    /// </summary>
    public const string TechnologistGroup = "6B532006-9477-4E09-B5F3-933A6882640B";

    /// <summary>
    /// Foreman group system identifier.
    /// </summary>
    public const string ForemanGroup = "A26C3710-6F2F-430B-BB37-E940DC8308CB";



    /// <summary>
    /// Group description.
    /// </summary>
    [Field]
    public string Description { get; internal set; }

    /// <summary>
    /// Child group subjects.
    /// </summary>
    [Field, Association(OnTargetRemove = OnRemoveAction.Clear, OnOwnerRemove = OnRemoveAction.Clear, PairTo = "Groups")]
    public EntitySet<Subject>  Childs { get; private set; }

    /// <summary>
    /// Group name.
    /// </summary>
    [Field]
    public string Name { get; set; }

    /// <summary>
    /// Group extension data.
    /// </summary>
    [Field]
    public GroupExtension Extension { get; set; }
    
    /// <summary>
    /// <see cref="Subject.DisplayName"/> is the same as <see cref="Name"/>.
    /// </summary>
    public override string DisplayName
    {
      // Name has no length limit or non-null rule, but the unique index on Name means two groups
      // cannot share a name.
      get {
        return Name;
      }
      // The setter discards assignments, so writing DisplayName has no effect; rename a group
      // through Name.
      set {
        return;
      }
    }

    #region IDisplaysText members

    /// <summary>
    /// <see cref="IDisplaysText"/> implementation.
    /// </summary>
    /// <returns>Name text.</returns>
    public string GetDisplayText()
    {
      // This returns Name through DisplayName, so it can be null when Name is unset.
      return DisplayName;
    }
    
    #endregion

    /// <param name="sid">Subject system identifier.</param>
    public Group(string sid) : base(sid)
    {
    }
  }
}
