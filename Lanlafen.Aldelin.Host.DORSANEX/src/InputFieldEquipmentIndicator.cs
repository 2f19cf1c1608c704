/*
 * Stores one persisted link among a piece of equipment, an indicator and a technology-operation
 * input field that reads from an indicator. The entity is a hierarchy root, and it declares a
 * unique index that names Equipment and TechnologyOperationInputFieldFromIndicator. The
 * constructor sets all three links before Initialize runs. After that only Indicator can be
 * reassigned from outside, because the other two setters are private. Deserialization goes through
 * two protected constructors, each reached by a private static factory tagged with
 * Session.RegisterDeserializerMethodAttribute.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Configuration;
using Lanlafen.Core;
using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.DORSANEX {
  [HierarchyRoot, Index("Equipment", new string[]{ "TechnologyOperationInputFieldFromIndicator" }, Unique = true)]
  [EntityType]
  public class InputFieldEquipmentIndicator : DORSANEXDomainObject
  {
    #region TechnologyOperationInputFieldFromIndicator : TechnologyOperationInputFieldFromIndicator
    // The private setter fixes the input field at construction, so this class offers no way to
    // change one of the indexed fields later.
    [Field]
    public TechnologyOperationInputFieldFromIndicator TechnologyOperationInputFieldFromIndicator
    {
      get { return GetFieldValue<TechnologyOperationInputFieldFromIndicator>("TechnologyOperationInputFieldFromIndicator"); }
      private set { SetFieldValue("TechnologyOperationInputFieldFromIndicator", value); }
    }
    #endregion

    #region Equipment : Equipment
    // Also named in the unique index. The association declares Clear for when the referenced
    // equipment is removed.
    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Clear)]
    public Equipment Equipment
    {
      get { return GetFieldValue<Equipment>("Equipment"); }
      private set { SetFieldValue("Equipment", value); }
    }
    #endregion

    #region Indicator : Indicator
    // Unlike the two indexed links, this one has a public setter, so the indicator can be swapped
    // without recreating the entity.
    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Clear)]
    public Indicator Indicator
    {
      get { return GetFieldValue<Indicator>("Indicator"); }
      set { SetFieldValue("Indicator", value); }
    }
    #endregion


    public InputFieldEquipmentIndicator(Equipment equipment, Indicator indicator, TechnologyOperationInputFieldFromIndicator inputField)
    {
      // No argument is checked for null here; each value is stored as given, and only then does
      // Initialize run.
      try {
        Equipment = equipment;
        Indicator = indicator;
        TechnologyOperationInputFieldFromIndicator = inputField;
        Initialize(typeof(InputFieldEquipmentIndicator));
      }
      catch (Exception exception) {
        InitializationError(typeof(InputFieldEquipmentIndicator), exception);
        throw;
      }
    }
    //Auto-generated code for entity deserialization
    [DebuggerHidden]
    protected InputFieldEquipmentIndicator(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
    [DebuggerHidden]
    [Session.RegisterDeserializerMethodAttribute]
    private static InputFieldEquipmentIndicator Create_InputFieldEquipmentIndicator_Instance_For_Json_Deserialization(SerializationInfo info, StreamingContext context)
    {
      return new InputFieldEquipmentIndicator(info, context);
    }
    [DebuggerHidden]
    protected InputFieldEquipmentIndicator(Session session, EntityState data)
      : base(session, data)
    {
    }
    [DebuggerHidden]
    [Session.RegisterDeserializerMethodAttribute]
    private static InputFieldEquipmentIndicator Create_InputFieldEquipmentIndicator_Instance_With_EntityState(Session session, EntityState data)
    {
      return new InputFieldEquipmentIndicator(session, data);
    }
  }
}
