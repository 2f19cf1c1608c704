/*
 * Persists a start-page choice made up of a page type and links to a dashboard and a user. It is
 * marked as a hierarchy root. The parameterless constructor runs Initialize for this class and
 * rethrows after InitializationError on failure. The two protected constructors rebuild instances
 * from serialization info or from a session with entity state, through private static factories
 * tagged with Session.RegisterDeserializerMethodAttribute.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Configuration;
using Lanlafen.Core;
using Lanlafen.Orm.Weaving;
using FieldAttribute = Lanlafen.Orm.FieldAttribute;
using HierarchyRootAttribute = Lanlafen.Orm.HierarchyRootAttribute;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
namespace Lanlafen.Aldelin.Host.DORSANEX {
  [HierarchyRoot]
  [EntityType]
  public class StartPageSetting : DORSANEXDomainObject {
    #region Properties
    #region PageType : PageType
    [Field]public PageType PageType
    {
    get { return GetFieldValue<PageType>("PageType"); }
    set { SetFieldValue("PageType", value); }
    }
    #endregion
    #region Dashboard : Dashboard
    /// <summary>
    /// Both associations declare Cascade on target removal, unlike the Clear used by the other
    /// links here. So removing the referenced dashboard is declared to take this setting with it.
    /// </summary>
    [Field]
  [Association(OnTargetRemove = OnRemoveAction.Cascade, OnOwnerRemove = OnRemoveAction.Clear)]public Dashboard Dashboard
    {
    get { return GetFieldValue<Dashboard>("Dashboard"); }
    set { SetFieldValue("Dashboard", value); }
    }
    #endregion
    #region User : User
    /// <summary>
    /// Same removal pairing as Dashboard, applied to the referenced user.
    /// </summary>
    [Field]
      [Association(OnTargetRemove = OnRemoveAction.Cascade, OnOwnerRemove = OnRemoveAction.Clear)]public User User
    {
    get { return GetFieldValue<User>("User"); }
    set { SetFieldValue("User", value); }
    }
    #endregion
    #endregion
    [DebuggerHidden]
    public StartPageSetting() {
      try {
        Initialize(typeof(StartPageSetting));
      }
      catch (Exception exception) {
        InitializationError(typeof(StartPageSetting), exception);
        throw;
      }
    }
    [DebuggerHidden]
    [Obsolete("Do not use this method. Instead, use its generic version. Annotate your code with #pragma to suppress this warning.")]
    protected StartPageSetting(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
    [DebuggerHidden]
    [Session.RegisterDeserializerMethodAttribute]
    private static StartPageSetting Create_StartPageSetting_Instance_For_Json_Deserialization(SerializationInfo info, StreamingContext context)
    {
      return new StartPageSetting(info, context);
    }
    [DebuggerHidden]
    protected StartPageSetting(Session session, EntityState data)
      : base(session, data)
    {
    }
    [DebuggerHidden]
    [Session.RegisterDeserializerMethodAttribute]
    private static StartPageSetting Create_StartPageSetting_Instance_With_EntityState(Session session, EntityState data)
    {
      return new StartPageSetting(session, data);
    }
  }
}
