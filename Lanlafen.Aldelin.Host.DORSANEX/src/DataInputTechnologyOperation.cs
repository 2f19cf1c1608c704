/*
 * Defines a persisted kind of technology operation that owns a set of input-field entities. The
 * public constructor first lets the base class take the name and stage. It then sets the
 * operation's Type to DataInputTechnologyOperation and runs Initialize for this class, passing any
 * failure to InitializationError and rethrowing it. Two protected constructors rebuild an instance
 * from serialization info or from a session plus entity state, and each is wrapped by a private
 * static factory tagged with Session.RegisterDeserializerMethodAttribute.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics;
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Configuration;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.DORSANEX.Host.Contracts;
using FieldAttribute = Lanlafen.Orm.FieldAttribute;
using HierarchyRootAttribute = Lanlafen.Orm.HierarchyRootAttribute;
namespace Lanlafen.Aldelin.Host.DORSANEX {

  [TitleAttribute("title_dataInputTechnologyOperation")]
  [EntityType]
  public class DataInputTechnologyOperation : TechnologyOperation
  {
    #region Properties
    #region Fields : EntitySet<TechnologyOperationInputField>
    /// <summary>
    /// PairTo names the DataInputTechnologyOperation member of TechnologyOperationInputField, so
    /// both ends declare one association. The declared actions are Cascade when this operation is
    /// removed and Clear when a field is removed.
    /// </summary>
    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Clear, OnOwnerRemove = OnRemoveAction.Cascade, PairTo = "DataInputTechnologyOperation")]
    public EntitySet<TechnologyOperationInputField> Fields
    {
      get { return GetFieldValue<EntitySet<TechnologyOperationInputField>>("Fields"); }
      set { SetFieldValue("Fields", value); }
    }
    #endregion
    #endregion

    public DataInputTechnologyOperation(string name, TechnologyStage stage) : base(name, stage)
    {
      try {
        // Type is assigned before Initialize is called, so the value is already in place when
        // Initialize runs.
        Type = TechnologyOperationType.DataInputTechnologyOperation;
        Initialize(typeof(DataInputTechnologyOperation));
      }
      catch (Exception exception) {
        InitializationError(typeof(DataInputTechnologyOperation), exception);
        // A bare throw keeps the original stack trace after InitializationError has been told
        // which type failed.
        throw;
      }
    }
    //Auto-generated code for entity deserialization
    [DebuggerHidden]
    protected DataInputTechnologyOperation(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
    [DebuggerHidden]
    [Session.RegisterDeserializerMethodAttribute]
    private static DataInputTechnologyOperation Create_DataInputTechnologyOperation_Instance_For_Json_Deserialization(SerializationInfo info, StreamingContext context)
    {
      return new DataInputTechnologyOperation(info, context);
    }
    [DebuggerHidden]
    protected DataInputTechnologyOperation(Session session, EntityState data)
      : base(session, data)
    {
    }
    [DebuggerHidden]
    [Session.RegisterDeserializerMethodAttribute]
    private static DataInputTechnologyOperation Create_DataInputTechnologyOperation_Instance_With_EntityState(Session session, EntityState data)
    {
      return new DataInputTechnologyOperation(session, data);
    }

  }
}
