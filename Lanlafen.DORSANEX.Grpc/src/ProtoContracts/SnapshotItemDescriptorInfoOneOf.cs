/*
 * Holds at most one of seventeen alternative descriptor messages as a protobuf oneof called Value,
 * and carries that choice through copying, comparison, hashing and binary encoding. One object
 * field stores whichever alternative was assigned last, and an enum field records which one it is.
 * Every typed property reads and writes through that pair, so a property returns null whenever its
 * alternative is not the active one. Encoding follows the protobuf buffer path: WriteTo and
 * MergeFrom(CodedInputStream) pass control to InternalWriteTo and InternalMergeFrom. CalculateSize
 * must report exactly the bytes InternalWriteTo emits, and fields with unrecognized tags are kept
 * in _unknownFields so they survive being read and written back.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Lanlafen.DORSANEX.Grpc.ProtoContracts {

  /// <summary>
  /// The debugger shows an instance by its ToString output, and nq drops the surrounding quotes.
  /// That output is the JSON diagnostic text built in ToString, so the watch window shows which
  /// alternative is set and what it holds.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class SnapshotItemDescriptorInfoOneOf : pb::IMessage<SnapshotItemDescriptorInfoOneOf>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared by every caller of Parser. The factory lambda gives each parse a fresh empty
    /// instance, which the library then fills through InternalMergeFrom. No parsed state is kept
    /// between calls.
    /// </summary>
    private static readonly pb::MessageParser<SnapshotItemDescriptorInfoOneOf> _parser = new pb::MessageParser<SnapshotItemDescriptorInfoOneOf>(() => new SnapshotItemDescriptorInfoOneOf());
    /// <summary>
    /// Holds fields whose tags match no case in InternalMergeFrom. It stays null until the first
    /// such field arrives. Because of that, every reader of it (copy constructor, Equals,
    /// GetHashCode, InternalWriteTo, CalculateSize, MergeFrom) either checks for null or passes it
    /// to UnknownFieldSet helpers.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Entry point for turning bytes into an instance, for example Parser.ParseFrom(bytes). Each
    /// call starts from the new, empty object made by the factory in _parser.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<SnapshotItemDescriptorInfoOneOf> Parser { get { return _parser; } }

    /// <summary>
    /// Reflection metadata for this message, taken by position from the descriptor list of the
    /// containing contracts file.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // The index has to match where this message sits in the file descriptor's MessageTypes list.
      // If the message order in that file changes, this index points at a different message type.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[231]; }
    }

    /// <summary>
    /// Satisfies the non-generic IMessage interface by returning the same static descriptor, so
    /// reflection-based code such as JsonFormatter sees the same metadata whether it holds the
    /// concrete type or only the interface.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Leaves valueCase_ at None and value_ and _unknownFields at null, so a new instance encodes
    /// to zero bytes until an alternative is assigned.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public SnapshotItemDescriptorInfoOneOf() {
    }

    /// <summary>
    /// Copies another instance. A null argument throws NullReferenceException at the switch,
    /// because other.ValueCase is read without a check. When other has no alternative set, no case
    /// matches and only the unknown fields are copied.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public SnapshotItemDescriptorInfoOneOf(SnapshotItemDescriptorInfoOneOf other) : this() {
      // Only the active alternative is read from other. Reading any other property would just
      // return null, so one branch is enough.
      switch (other.ValueCase) {
        case ValueOneofCase.SnapshotItemDescriptorInfo:
          // The nested message is duplicated through its own Clone rather than by copying the
          // reference. Assigning through the property also sets valueCase_ to the matching case,
          // because Clone yields a non-null object.
          SnapshotItemDescriptorInfo = other.SnapshotItemDescriptorInfo.Clone();
          break;
        case ValueOneofCase.DockSnapshotItemDescriptorInfo:
          DockSnapshotItemDescriptorInfo = other.DockSnapshotItemDescriptorInfo.Clone();
          break;
        case ValueOneofCase.DornierSnapshotItemDescriptorInfo:
          DornierSnapshotItemDescriptorInfo = other.DornierSnapshotItemDescriptorInfo.Clone();
          break;
        case ValueOneofCase.FanucSnapshotItemDescriptorInfo:
          FanucSnapshotItemDescriptorInfo = other.FanucSnapshotItemDescriptorInfo.Clone();
          break;
        case ValueOneofCase.HaasMnetSnapshotItemDescriptorInfo:
          HaasMnetSnapshotItemDescriptorInfo = other.HaasMnetSnapshotItemDescriptorInfo.Clone();
          break;
        case ValueOneofCase.HaasNextGenerationSnapshotItemDescriptorInfo:
          HaasNextGenerationSnapshotItemDescriptorInfo = other.HaasNextGenerationSnapshotItemDescriptorInfo.Clone();
          break;
        case ValueOneofCase.HaasSerialSnapshotItemDescriptorInfo:
          HaasSerialSnapshotItemDescriptorInfo = other.HaasSerialSnapshotItemDescriptorInfo.Clone();
          break;
        case ValueOneofCase.IfmSnapshotItemDescriptorInfo:
          IfmSnapshotItemDescriptorInfo = other.IfmSnapshotItemDescriptorInfo.Clone();
          break;
        case ValueOneofCase.MayerAndCieSnapshotItemDescriptorInfo:
          MayerAndCieSnapshotItemDescriptorInfo = other.MayerAndCieSnapshotItemDescriptorInfo.Clone();
          break;
        case ValueOneofCase.MazakSnapshotItemDescriptorInfo:
          MazakSnapshotItemDescriptorInfo = other.MazakSnapshotItemDescriptorInfo.Clone();
          break;
        case ValueOneofCase.MitsubishiSnapshotItemDescriptorInfo:
          MitsubishiSnapshotItemDescriptorInfo = other.MitsubishiSnapshotItemDescriptorInfo.Clone();
          break;
        case ValueOneofCase.MtConnectSnapshotItemDescriptorInfo:
          MtConnectSnapshotItemDescriptorInfo = other.MtConnectSnapshotItemDescriptorInfo.Clone();
          break;
        case ValueOneofCase.OkumaSnapshotItemDescriptorInfo:
          OkumaSnapshotItemDescriptorInfo = other.OkumaSnapshotItemDescriptorInfo.Clone();
          break;
        case ValueOneofCase.OpcUaSnapshotItemDescriptorInfo:
          OpcUaSnapshotItemDescriptorInfo = other.OpcUaSnapshotItemDescriptorInfo.Clone();
          break;
        case ValueOneofCase.SiemensAdvancedSnapshotItemDescriptorInfo:
          SiemensAdvancedSnapshotItemDescriptorInfo = other.SiemensAdvancedSnapshotItemDescriptorInfo.Clone();
          break;
        case ValueOneofCase.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo:
          SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo = other.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo.Clone();
          break;
        case ValueOneofCase.SiemensOperateSnapshotItemDescriptorInfo:
          SiemensOperateSnapshotItemDescriptorInfo = other.SiemensOperateSnapshotItemDescriptorInfo.Clone();
          break;
      }

      // UnknownFieldSet.Clone accepts a null set, so an instance that never saw an unknown field
      // produces a copy whose _unknownFields is also null.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Returns an independent instance built by the copy constructor. The active alternative is
    /// copied through its own Clone, so the two instances do not share that object.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public SnapshotItemDescriptorInfoOneOf Clone() {
      // Clone therefore follows the copy constructor's rules: one alternative at most, plus the
      // unknown fields.
      return new SnapshotItemDescriptorInfoOneOf(this);
    }

    /// <summary>Field number for the "SnapshotItemDescriptorInfo" field.</summary>
    public const int SnapshotItemDescriptorInfoFieldNumber = 1;
    /// <summary>
    /// Alternative with field number 1 and enum case 1. Like every alternative below, it reads null
    /// unless it is the active one. Setting it replaces any other alternative currently held,
    /// because all alternatives share value_.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfo SnapshotItemDescriptorInfo {
      // The cast is only reached when valueCase_ names this alternative. The setter is the only
      // place besides ClearValue and the parsing paths that changes valueCase_, so value_ then
      // always holds this type.
      get { return valueCase_ == ValueOneofCase.SnapshotItemDescriptorInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfo) value_ : null; }
      set {
        // value_ is written first and valueCase_ second. Both writes happen on every assignment,
        // so the two fields never disagree once the setter returns.
        value_ = value;
        // Assigning null does not only clear this alternative. It sets the case to None, which
        // drops whichever alternative was active. For example, if case 4 is active and null is
        // assigned here, ValueCase becomes None and the case 4 property then reads null too.
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.SnapshotItemDescriptorInfo;
      }
    }

    /// <summary>Field number for the "DockSnapshotItemDescriptorInfo" field.</summary>
    public const int DockSnapshotItemDescriptorInfoFieldNumber = 2;
    /// <summary>
    /// Field number 2, enum case 2. Assigning a non-null value makes this the active alternative
    /// and discards the previous one. Assigning null clears the whole oneof.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DockSnapshotItemDescriptorInfo DockSnapshotItemDescriptorInfo {
      get { return valueCase_ == ValueOneofCase.DockSnapshotItemDescriptorInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DockSnapshotItemDescriptorInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.DockSnapshotItemDescriptorInfo;
      }
    }

    /// <summary>Field number for the "DornierSnapshotItemDescriptorInfo" field.</summary>
    public const int DornierSnapshotItemDescriptorInfoFieldNumber = 3;
    /// <summary>
    /// Field number 3, enum case 3. It follows the same single-slot rule: the getter returns value_
    /// only when valueCase_ equals this case, otherwise null.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DornierSnapshotItemDescriptorInfo DornierSnapshotItemDescriptorInfo {
      get { return valueCase_ == ValueOneofCase.DornierSnapshotItemDescriptorInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DornierSnapshotItemDescriptorInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.DornierSnapshotItemDescriptorInfo;
      }
    }

    /// <summary>Field number for the "FanucSnapshotItemDescriptorInfo" field.</summary>
    public const int FanucSnapshotItemDescriptorInfoFieldNumber = 4;
    /// <summary>
    /// Field number 4, enum case 4. Writing this property while case 3 is active replaces the
    /// stored object, and the case 3 property then reads null.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.FanucSnapshotItemDescriptorInfo FanucSnapshotItemDescriptorInfo {
      get { return valueCase_ == ValueOneofCase.FanucSnapshotItemDescriptorInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.FanucSnapshotItemDescriptorInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.FanucSnapshotItemDescriptorInfo;
      }
    }

    /// <summary>Field number for the "HaasMnetSnapshotItemDescriptorInfo" field.</summary>
    public const int HaasMnetSnapshotItemDescriptorInfoFieldNumber = 5;
    /// <summary>
    /// Field number 5, enum case 5. It shares value_ with every other alternative, so keeping a
    /// reference to an old alternative does not keep it in the message.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetSnapshotItemDescriptorInfo HaasMnetSnapshotItemDescriptorInfo {
      get { return valueCase_ == ValueOneofCase.HaasMnetSnapshotItemDescriptorInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetSnapshotItemDescriptorInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.HaasMnetSnapshotItemDescriptorInfo;
      }
    }

    /// <summary>Field number for the "HaasNextGenerationSnapshotItemDescriptorInfo" field.</summary>
    public const int HaasNextGenerationSnapshotItemDescriptorInfoFieldNumber = 6;
    /// <summary>
    /// Field number 6, enum case 6. Setting null here sets ValueCase to None even when a different
    /// alternative was active.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationSnapshotItemDescriptorInfo HaasNextGenerationSnapshotItemDescriptorInfo {
      get { return valueCase_ == ValueOneofCase.HaasNextGenerationSnapshotItemDescriptorInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationSnapshotItemDescriptorInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.HaasNextGenerationSnapshotItemDescriptorInfo;
      }
    }

    /// <summary>Field number for the "HaasSerialSnapshotItemDescriptorInfo" field.</summary>
    public const int HaasSerialSnapshotItemDescriptorInfoFieldNumber = 7;
    /// <summary>
    /// Field number 7, enum case 7, the last alternative before the numbering gap at 8.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialSnapshotItemDescriptorInfo HaasSerialSnapshotItemDescriptorInfo {
      get { return valueCase_ == ValueOneofCase.HaasSerialSnapshotItemDescriptorInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialSnapshotItemDescriptorInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.HaasSerialSnapshotItemDescriptorInfo;
      }
    }

    /// <summary>Field number for the "IfmSnapshotItemDescriptorInfo" field.</summary>
    public const int IfmSnapshotItemDescriptorInfoFieldNumber = 9;
    /// <summary>
    /// Field number 9, enum case 9. Fields 8 and 10 do not exist in this oneof, so the enum values
    /// are not contiguous and must not be used as array indexes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmSnapshotItemDescriptorInfo IfmSnapshotItemDescriptorInfo {
      get { return valueCase_ == ValueOneofCase.IfmSnapshotItemDescriptorInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmSnapshotItemDescriptorInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.IfmSnapshotItemDescriptorInfo;
      }
    }

    /// <summary>Field number for the "MayerAndCieSnapshotItemDescriptorInfo" field.</summary>
    public const int MayerAndCieSnapshotItemDescriptorInfoFieldNumber = 11;
    /// <summary>
    /// Field number 11, enum case 11. It uses the same getter and setter rules as the other
    /// alternatives.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieSnapshotItemDescriptorInfo MayerAndCieSnapshotItemDescriptorInfo {
      get { return valueCase_ == ValueOneofCase.MayerAndCieSnapshotItemDescriptorInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieSnapshotItemDescriptorInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.MayerAndCieSnapshotItemDescriptorInfo;
      }
    }

    /// <summary>Field number for the "MazakSnapshotItemDescriptorInfo" field.</summary>
    public const int MazakSnapshotItemDescriptorInfoFieldNumber = 12;
    /// <summary>
    /// Field number 12, enum case 12. The field number also fixes its wire tag, 12 * 8 + 2 = 98,
    /// which is the value matched in InternalMergeFrom.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakSnapshotItemDescriptorInfo MazakSnapshotItemDescriptorInfo {
      get { return valueCase_ == ValueOneofCase.MazakSnapshotItemDescriptorInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakSnapshotItemDescriptorInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.MazakSnapshotItemDescriptorInfo;
      }
    }

    /// <summary>Field number for the "MitsubishiSnapshotItemDescriptorInfo" field.</summary>
    public const int MitsubishiSnapshotItemDescriptorInfoFieldNumber = 13;
    /// <summary>
    /// Field number 13, enum case 13, with wire tag 106.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MitsubishiSnapshotItemDescriptorInfo MitsubishiSnapshotItemDescriptorInfo {
      get { return valueCase_ == ValueOneofCase.MitsubishiSnapshotItemDescriptorInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MitsubishiSnapshotItemDescriptorInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.MitsubishiSnapshotItemDescriptorInfo;
      }
    }

    /// <summary>Field number for the "MtConnectSnapshotItemDescriptorInfo" field.</summary>
    public const int MtConnectSnapshotItemDescriptorInfoFieldNumber = 14;
    /// <summary>
    /// Field number 14, enum case 14, with wire tag 114.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectSnapshotItemDescriptorInfo MtConnectSnapshotItemDescriptorInfo {
      get { return valueCase_ == ValueOneofCase.MtConnectSnapshotItemDescriptorInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectSnapshotItemDescriptorInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.MtConnectSnapshotItemDescriptorInfo;
      }
    }

    /// <summary>Field number for the "OkumaSnapshotItemDescriptorInfo" field.</summary>
    public const int OkumaSnapshotItemDescriptorInfoFieldNumber = 15;
    /// <summary>
    /// Field number 15, enum case 15. This is the largest field number here whose tag still fits in
    /// one byte (15 * 8 + 2 = 122).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaSnapshotItemDescriptorInfo OkumaSnapshotItemDescriptorInfo {
      get { return valueCase_ == ValueOneofCase.OkumaSnapshotItemDescriptorInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaSnapshotItemDescriptorInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.OkumaSnapshotItemDescriptorInfo;
      }
    }

    /// <summary>Field number for the "OpcUaSnapshotItemDescriptorInfo" field.</summary>
    public const int OpcUaSnapshotItemDescriptorInfoFieldNumber = 17;
    /// <summary>
    /// Field number 17, enum case 17. Its tag is 17 * 8 + 2 = 138, which is at least 128, so it
    /// takes two bytes on the wire. This is why CalculateSize adds 2 rather than 1 for this
    /// alternative.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaSnapshotItemDescriptorInfo OpcUaSnapshotItemDescriptorInfo {
      get { return valueCase_ == ValueOneofCase.OpcUaSnapshotItemDescriptorInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaSnapshotItemDescriptorInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.OpcUaSnapshotItemDescriptorInfo;
      }
    }

    /// <summary>Field number for the "SiemensAdvancedSnapshotItemDescriptorInfo" field.</summary>
    public const int SiemensAdvancedSnapshotItemDescriptorInfoFieldNumber = 18;
    /// <summary>
    /// Field number 18, enum case 18. Its two-byte tag is 146 followed by 1.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedSnapshotItemDescriptorInfo SiemensAdvancedSnapshotItemDescriptorInfo {
      get { return valueCase_ == ValueOneofCase.SiemensAdvancedSnapshotItemDescriptorInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedSnapshotItemDescriptorInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.SiemensAdvancedSnapshotItemDescriptorInfo;
      }
    }

    /// <summary>Field number for the "SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo" field.</summary>
    public const int SiemensAdvancedUserDefinedSnapshotItemDescriptorInfoFieldNumber = 19;
    /// <summary>
    /// Field number 19, enum case 19. Its two-byte tag is 154 followed by 1.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo {
      get { return valueCase_ == ValueOneofCase.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo;
      }
    }

    /// <summary>Field number for the "SiemensOperateSnapshotItemDescriptorInfo" field.</summary>
    public const int SiemensOperateSnapshotItemDescriptorInfoFieldNumber = 20;
    /// <summary>
    /// Field number 20, enum case 20, the last alternative. Its two-byte tag is 162 followed by 1.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensOperateSnapshotItemDescriptorInfo SiemensOperateSnapshotItemDescriptorInfo {
      get { return valueCase_ == ValueOneofCase.SiemensOperateSnapshotItemDescriptorInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensOperateSnapshotItemDescriptorInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.SiemensOperateSnapshotItemDescriptorInfo;
      }
    }

    /// <summary>
    /// The single storage slot shared by every alternative. Its runtime type is only meaningful
    /// together with valueCase_. It is null whenever valueCase_ is None.
    /// </summary>
    private object value_;
    /// <summary>Enum of possible cases for the "Value" oneof.</summary>
    public enum ValueOneofCase {
      /// <summary>
      /// No alternative is set. This is the default for new instances, after ClearValue, and after
      /// any property is assigned null.
      /// </summary>
      None = 0,
      /// <summary>
      /// Each enum value equals the protobuf field number of its alternative. GetHashCode folds
      /// that number into the hash, so renumbering an entry changes hashes as well as the wire
      /// format.
      /// </summary>
      SnapshotItemDescriptorInfo = 1,
      DockSnapshotItemDescriptorInfo = 2,
      DornierSnapshotItemDescriptorInfo = 3,
      FanucSnapshotItemDescriptorInfo = 4,
      HaasMnetSnapshotItemDescriptorInfo = 5,
      HaasNextGenerationSnapshotItemDescriptorInfo = 6,
      HaasSerialSnapshotItemDescriptorInfo = 7,
      /// <summary>
      /// The jump from 7 to 9 follows the field numbers, and so do the later jumps to 11 and 17.
      /// The enum therefore has seventeen named cases besides None, but not consecutive ones.
      /// </summary>
      IfmSnapshotItemDescriptorInfo = 9,
      MayerAndCieSnapshotItemDescriptorInfo = 11,
      MazakSnapshotItemDescriptorInfo = 12,
      MitsubishiSnapshotItemDescriptorInfo = 13,
      MtConnectSnapshotItemDescriptorInfo = 14,
      OkumaSnapshotItemDescriptorInfo = 15,
      /// <summary>
      /// This case is 17 and not 16 because it mirrors field number 17. Code that switches on
      /// ValueCase must use the names, not assume a range of values.
      /// </summary>
      OpcUaSnapshotItemDescriptorInfo = 17,
      SiemensAdvancedSnapshotItemDescriptorInfo = 18,
      SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo = 19,
      SiemensOperateSnapshotItemDescriptorInfo = 20,
    }
    /// <summary>
    /// It starts at None, and only the property setters, ClearValue and parsing change it. Every
    /// branch in the encoding, hashing and merging methods is chosen by this value.
    /// </summary>
    private ValueOneofCase valueCase_ = ValueOneofCase.None;
    /// <summary>
    /// Read-only from outside. Callers choose an alternative by assigning its property and find out
    /// which one is active by switching on this value.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ValueOneofCase ValueCase {
      get { return valueCase_; }
    }

    /// <summary>
    /// Drops the active alternative. It has the same effect as assigning null to any one of the
    /// alternative properties, and unknown fields are left in place.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearValue() {
      // The case is reset before value_ is cleared, and both happen together, so the properties
      // read null afterwards regardless of which alternative was active.
      valueCase_ = ValueOneofCase.None;
      value_ = null;
    }

    /// <summary>
    /// Non-generic override. The as-cast turns any object of another type into null, and the typed
    /// overload then returns false.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // Because of the as-cast, comparing with a string or a different message type returns false
      // instead of throwing.
      return Equals(other as SnapshotItemDescriptorInfoOneOf);
    }

    /// <summary>
    /// Value equality. Two instances are equal when they hold the same alternative with equal
    /// contents and equal unknown fields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(SnapshotItemDescriptorInfoOneOf other) {
      // A null argument is never equal, so a.Equals(null) is false even when a has no alternative
      // set.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Skips the field-by-field checks when both references are the same object.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Each property reads null unless its alternative is active, so at most one comparison per
      // side involves a real object. For example, if this holds case 2 and other holds case 5, the
      // case 2 line compares an object with null and returns false. Two instances both at None
      // pass every line, because all the values compared are null.
      if (!object.Equals(SnapshotItemDescriptorInfo, other.SnapshotItemDescriptorInfo)) return false;
      if (!object.Equals(DockSnapshotItemDescriptorInfo, other.DockSnapshotItemDescriptorInfo)) return false;
      if (!object.Equals(DornierSnapshotItemDescriptorInfo, other.DornierSnapshotItemDescriptorInfo)) return false;
      if (!object.Equals(FanucSnapshotItemDescriptorInfo, other.FanucSnapshotItemDescriptorInfo)) return false;
      if (!object.Equals(HaasMnetSnapshotItemDescriptorInfo, other.HaasMnetSnapshotItemDescriptorInfo)) return false;
      if (!object.Equals(HaasNextGenerationSnapshotItemDescriptorInfo, other.HaasNextGenerationSnapshotItemDescriptorInfo)) return false;
      if (!object.Equals(HaasSerialSnapshotItemDescriptorInfo, other.HaasSerialSnapshotItemDescriptorInfo)) return false;
      if (!object.Equals(IfmSnapshotItemDescriptorInfo, other.IfmSnapshotItemDescriptorInfo)) return false;
      if (!object.Equals(MayerAndCieSnapshotItemDescriptorInfo, other.MayerAndCieSnapshotItemDescriptorInfo)) return false;
      if (!object.Equals(MazakSnapshotItemDescriptorInfo, other.MazakSnapshotItemDescriptorInfo)) return false;
      if (!object.Equals(MitsubishiSnapshotItemDescriptorInfo, other.MitsubishiSnapshotItemDescriptorInfo)) return false;
      if (!object.Equals(MtConnectSnapshotItemDescriptorInfo, other.MtConnectSnapshotItemDescriptorInfo)) return false;
      if (!object.Equals(OkumaSnapshotItemDescriptorInfo, other.OkumaSnapshotItemDescriptorInfo)) return false;
      if (!object.Equals(OpcUaSnapshotItemDescriptorInfo, other.OpcUaSnapshotItemDescriptorInfo)) return false;
      if (!object.Equals(SiemensAdvancedSnapshotItemDescriptorInfo, other.SiemensAdvancedSnapshotItemDescriptorInfo)) return false;
      if (!object.Equals(SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo, other.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo)) return false;
      if (!object.Equals(SiemensOperateSnapshotItemDescriptorInfo, other.SiemensOperateSnapshotItemDescriptorInfo)) return false;
      // After the alternatives match, the active case numbers are compared as well.
      if (ValueCase != other.ValueCase) return false;
      // This static Equals is object.Equals(a, b), so two null unknown-field sets compare equal. A
      // set on one side only makes the instances unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Consistent with Equals. Only the active alternative, the case number and the unknown fields
    /// contribute, and they are the same parts Equals compares.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // The seed of 1 means an instance with no alternative and no unknown fields hashes to 1 ^ 0
      // = 1.
      int hash = 1;
      // At most one of these lines runs, because valueCase_ holds a single value. For example,
      // with case 4 active and that message hashing to h, the result before unknown fields is 1 ^
      // h ^ 4.
      if (valueCase_ == ValueOneofCase.SnapshotItemDescriptorInfo) hash ^= SnapshotItemDescriptorInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.DockSnapshotItemDescriptorInfo) hash ^= DockSnapshotItemDescriptorInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.DornierSnapshotItemDescriptorInfo) hash ^= DornierSnapshotItemDescriptorInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.FanucSnapshotItemDescriptorInfo) hash ^= FanucSnapshotItemDescriptorInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.HaasMnetSnapshotItemDescriptorInfo) hash ^= HaasMnetSnapshotItemDescriptorInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.HaasNextGenerationSnapshotItemDescriptorInfo) hash ^= HaasNextGenerationSnapshotItemDescriptorInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.HaasSerialSnapshotItemDescriptorInfo) hash ^= HaasSerialSnapshotItemDescriptorInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.IfmSnapshotItemDescriptorInfo) hash ^= IfmSnapshotItemDescriptorInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.MayerAndCieSnapshotItemDescriptorInfo) hash ^= MayerAndCieSnapshotItemDescriptorInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.MazakSnapshotItemDescriptorInfo) hash ^= MazakSnapshotItemDescriptorInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.MitsubishiSnapshotItemDescriptorInfo) hash ^= MitsubishiSnapshotItemDescriptorInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.MtConnectSnapshotItemDescriptorInfo) hash ^= MtConnectSnapshotItemDescriptorInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.OkumaSnapshotItemDescriptorInfo) hash ^= OkumaSnapshotItemDescriptorInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.OpcUaSnapshotItemDescriptorInfo) hash ^= OpcUaSnapshotItemDescriptorInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.SiemensAdvancedSnapshotItemDescriptorInfo) hash ^= SiemensAdvancedSnapshotItemDescriptorInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo) hash ^= SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.SiemensOperateSnapshotItemDescriptorInfo) hash ^= SiemensOperateSnapshotItemDescriptorInfo.GetHashCode();
      // The case number is mixed in so that, for instance, two different alternatives whose
      // contents happen to hash alike still tend to produce different results.
      hash ^= (int) valueCase_;
      // The null check matters because _unknownFields is only created once a field with an
      // unrecognized tag has been read or merged.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Returns the protobuf JSON diagnostic form of the message, the text the debugger display at
      // the top of the class shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage sends control back into InternalWriteTo through the IBufferMessage
      // interface, so all encoding logic lives in that one method.
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes the active alternative as a length-delimited field, then any unknown fields. With
    /// valueCase_ at None and no unknown fields, nothing is written.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Only one of these blocks can run, since they all test the same valueCase_. The output
      // therefore never contains two alternatives.
      if (valueCase_ == ValueOneofCase.SnapshotItemDescriptorInfo) {
        // A protobuf tag is field number * 8 + wire type. Nested messages use wire type 2, so
        // field 1 gives 1 * 8 + 2 = 10. WriteMessage then writes the message length followed by
        // its bytes.
        output.WriteRawTag(10);
        output.WriteMessage(SnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.DockSnapshotItemDescriptorInfo) {
        // Field 2 gives 2 * 8 + 2 = 18. The one-byte tags that follow continue the same way: 26,
        // 34, 42, 50, 58, then 74 for field 9, and 90 to 122 for fields 11 to 15.
        output.WriteRawTag(18);
        output.WriteMessage(DockSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.DornierSnapshotItemDescriptorInfo) {
        output.WriteRawTag(26);
        output.WriteMessage(DornierSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.FanucSnapshotItemDescriptorInfo) {
        output.WriteRawTag(34);
        output.WriteMessage(FanucSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.HaasMnetSnapshotItemDescriptorInfo) {
        output.WriteRawTag(42);
        output.WriteMessage(HaasMnetSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.HaasNextGenerationSnapshotItemDescriptorInfo) {
        output.WriteRawTag(50);
        output.WriteMessage(HaasNextGenerationSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.HaasSerialSnapshotItemDescriptorInfo) {
        output.WriteRawTag(58);
        output.WriteMessage(HaasSerialSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.IfmSnapshotItemDescriptorInfo) {
        output.WriteRawTag(74);
        output.WriteMessage(IfmSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.MayerAndCieSnapshotItemDescriptorInfo) {
        output.WriteRawTag(90);
        output.WriteMessage(MayerAndCieSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.MazakSnapshotItemDescriptorInfo) {
        output.WriteRawTag(98);
        output.WriteMessage(MazakSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.MitsubishiSnapshotItemDescriptorInfo) {
        output.WriteRawTag(106);
        output.WriteMessage(MitsubishiSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.MtConnectSnapshotItemDescriptorInfo) {
        output.WriteRawTag(114);
        output.WriteMessage(MtConnectSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.OkumaSnapshotItemDescriptorInfo) {
        output.WriteRawTag(122);
        output.WriteMessage(OkumaSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.OpcUaSnapshotItemDescriptorInfo) {
        // A tag of 138 is at least 128, so as a varint it splits into the low seven bits with the
        // continuation bit set, (138 & 127) | 128 = 138, followed by the remaining high bits, 138
        // >> 7 = 1. That gives the bytes 138, 1.
        output.WriteRawTag(138, 1);
        output.WriteMessage(OpcUaSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.SiemensAdvancedSnapshotItemDescriptorInfo) {
        // Field 18: 18 * 8 + 2 = 146, encoded as (146 & 127) | 128 = 146 followed by 1. Field 19
        // works the same way to give 154, 1.
        output.WriteRawTag(146, 1);
        output.WriteMessage(SiemensAdvancedSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo) {
        output.WriteRawTag(154, 1);
        output.WriteMessage(SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.SiemensOperateSnapshotItemDescriptorInfo) {
        // Field 20: 20 * 8 + 2 = 162, encoded as 162, 1. These two-byte tags are why the matching
        // branches in CalculateSize add 2.
        output.WriteRawTag(162, 1);
        output.WriteMessage(SiemensOperateSnapshotItemDescriptorInfo);
      }
      // Unknown fields are written after the known field. A message read with fields this type
      // does not model therefore keeps them when it is encoded again.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must agree byte for byte with InternalWriteTo, because the library uses this result to size
    /// buffers and length prefixes. If a tag width changes in one method, it must change in the
    /// other too.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // An instance with no alternative and no unknown fields reports 0, which matches the empty
      // output of InternalWriteTo.
      int size = 0;
      if (valueCase_ == ValueOneofCase.SnapshotItemDescriptorInfo) {
        // The 1 is the tag byte. ComputeMessageSize covers the length prefix plus the message
        // itself. For example, a nested message of 5 bytes needs a 1-byte length, so this adds 1 +
        // 1 + 5 = 7.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.DockSnapshotItemDescriptorInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DockSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.DornierSnapshotItemDescriptorInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DornierSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.FanucSnapshotItemDescriptorInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(FanucSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.HaasMnetSnapshotItemDescriptorInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(HaasMnetSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.HaasNextGenerationSnapshotItemDescriptorInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(HaasNextGenerationSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.HaasSerialSnapshotItemDescriptorInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(HaasSerialSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.IfmSnapshotItemDescriptorInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(IfmSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.MayerAndCieSnapshotItemDescriptorInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(MayerAndCieSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.MazakSnapshotItemDescriptorInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(MazakSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.MitsubishiSnapshotItemDescriptorInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(MitsubishiSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.MtConnectSnapshotItemDescriptorInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(MtConnectSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.OkumaSnapshotItemDescriptorInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(OkumaSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.OpcUaSnapshotItemDescriptorInfo) {
        // The 2 covers the two-byte tag 138, 1. For example, a 300-byte nested message needs a
        // 2-byte length varint, giving 2 + 2 + 300 = 304.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(OpcUaSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.SiemensAdvancedSnapshotItemDescriptorInfo) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SiemensAdvancedSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo);
      }
      if (valueCase_ == ValueOneofCase.SiemensOperateSnapshotItemDescriptorInfo) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SiemensOperateSnapshotItemDescriptorInfo);
      }
      // UnknownFieldSet.CalculateSize counts each stored field's tag and payload, matching what
      // its WriteTo emits in InternalWriteTo.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(SnapshotItemDescriptorInfoOneOf other) {
      // Merging a null message is a no-op, and this instance keeps its alternative and unknown
      // fields unchanged.
      if (other == null) {
        return;
      }
      // Only the alternative active in other is merged. If other is at None, no case runs and only
      // unknown fields are combined.
      switch (other.ValueCase) {
        case ValueOneofCase.SnapshotItemDescriptorInfo:
          // The getter returns null both when nothing is set and when a different alternative is
          // active. Either way a new empty message is assigned here, and the setter switches
          // valueCase_ to this case, dropping the old alternative.
          if (SnapshotItemDescriptorInfo == null) {
            SnapshotItemDescriptorInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfo();
          }
          // When this instance already held the same alternative, the existing object is merged
          // into field by field rather than replaced. For example, merging case 1 into case 1
          // combines both contents, while merging case 1 into case 5 discards the case 5 message.
          SnapshotItemDescriptorInfo.MergeFrom(other.SnapshotItemDescriptorInfo);
          break;
        case ValueOneofCase.DockSnapshotItemDescriptorInfo:
          // The same rule applies to every case below: same alternative means a nested merge,
          // while a different alternative is replaced by a fresh object filled from other.
          if (DockSnapshotItemDescriptorInfo == null) {
            DockSnapshotItemDescriptorInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DockSnapshotItemDescriptorInfo();
          }
          DockSnapshotItemDescriptorInfo.MergeFrom(other.DockSnapshotItemDescriptorInfo);
          break;
        case ValueOneofCase.DornierSnapshotItemDescriptorInfo:
          if (DornierSnapshotItemDescriptorInfo == null) {
            DornierSnapshotItemDescriptorInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DornierSnapshotItemDescriptorInfo();
          }
          DornierSnapshotItemDescriptorInfo.MergeFrom(other.DornierSnapshotItemDescriptorInfo);
          break;
        case ValueOneofCase.FanucSnapshotItemDescriptorInfo:
          if (FanucSnapshotItemDescriptorInfo == null) {
            FanucSnapshotItemDescriptorInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.FanucSnapshotItemDescriptorInfo();
          }
          FanucSnapshotItemDescriptorInfo.MergeFrom(other.FanucSnapshotItemDescriptorInfo);
          break;
        case ValueOneofCase.HaasMnetSnapshotItemDescriptorInfo:
          if (HaasMnetSnapshotItemDescriptorInfo == null) {
            HaasMnetSnapshotItemDescriptorInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetSnapshotItemDescriptorInfo();
          }
          HaasMnetSnapshotItemDescriptorInfo.MergeFrom(other.HaasMnetSnapshotItemDescriptorInfo);
          break;
        case ValueOneofCase.HaasNextGenerationSnapshotItemDescriptorInfo:
          if (HaasNextGenerationSnapshotItemDescriptorInfo == null) {
            HaasNextGenerationSnapshotItemDescriptorInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationSnapshotItemDescriptorInfo();
          }
          HaasNextGenerationSnapshotItemDescriptorInfo.MergeFrom(other.HaasNextGenerationSnapshotItemDescriptorInfo);
          break;
        case ValueOneofCase.HaasSerialSnapshotItemDescriptorInfo:
          if (HaasSerialSnapshotItemDescriptorInfo == null) {
            HaasSerialSnapshotItemDescriptorInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialSnapshotItemDescriptorInfo();
          }
          HaasSerialSnapshotItemDescriptorInfo.MergeFrom(other.HaasSerialSnapshotItemDescriptorInfo);
          break;
        case ValueOneofCase.IfmSnapshotItemDescriptorInfo:
          if (IfmSnapshotItemDescriptorInfo == null) {
            IfmSnapshotItemDescriptorInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmSnapshotItemDescriptorInfo();
          }
          IfmSnapshotItemDescriptorInfo.MergeFrom(other.IfmSnapshotItemDescriptorInfo);
          break;
        case ValueOneofCase.MayerAndCieSnapshotItemDescriptorInfo:
          if (MayerAndCieSnapshotItemDescriptorInfo == null) {
            MayerAndCieSnapshotItemDescriptorInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieSnapshotItemDescriptorInfo();
          }
          MayerAndCieSnapshotItemDescriptorInfo.MergeFrom(other.MayerAndCieSnapshotItemDescriptorInfo);
          break;
        case ValueOneofCase.MazakSnapshotItemDescriptorInfo:
          if (MazakSnapshotItemDescriptorInfo == null) {
            MazakSnapshotItemDescriptorInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakSnapshotItemDescriptorInfo();
          }
          MazakSnapshotItemDescriptorInfo.MergeFrom(other.MazakSnapshotItemDescriptorInfo);
          break;
        case ValueOneofCase.MitsubishiSnapshotItemDescriptorInfo:
          if (MitsubishiSnapshotItemDescriptorInfo == null) {
            MitsubishiSnapshotItemDescriptorInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MitsubishiSnapshotItemDescriptorInfo();
          }
          MitsubishiSnapshotItemDescriptorInfo.MergeFrom(other.MitsubishiSnapshotItemDescriptorInfo);
          break;
        case ValueOneofCase.MtConnectSnapshotItemDescriptorInfo:
          if (MtConnectSnapshotItemDescriptorInfo == null) {
            MtConnectSnapshotItemDescriptorInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectSnapshotItemDescriptorInfo();
          }
          MtConnectSnapshotItemDescriptorInfo.MergeFrom(other.MtConnectSnapshotItemDescriptorInfo);
          break;
        case ValueOneofCase.OkumaSnapshotItemDescriptorInfo:
          if (OkumaSnapshotItemDescriptorInfo == null) {
            OkumaSnapshotItemDescriptorInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaSnapshotItemDescriptorInfo();
          }
          OkumaSnapshotItemDescriptorInfo.MergeFrom(other.OkumaSnapshotItemDescriptorInfo);
          break;
        case ValueOneofCase.OpcUaSnapshotItemDescriptorInfo:
          if (OpcUaSnapshotItemDescriptorInfo == null) {
            OpcUaSnapshotItemDescriptorInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaSnapshotItemDescriptorInfo();
          }
          OpcUaSnapshotItemDescriptorInfo.MergeFrom(other.OpcUaSnapshotItemDescriptorInfo);
          break;
        case ValueOneofCase.SiemensAdvancedSnapshotItemDescriptorInfo:
          if (SiemensAdvancedSnapshotItemDescriptorInfo == null) {
            SiemensAdvancedSnapshotItemDescriptorInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedSnapshotItemDescriptorInfo();
          }
          SiemensAdvancedSnapshotItemDescriptorInfo.MergeFrom(other.SiemensAdvancedSnapshotItemDescriptorInfo);
          break;
        case ValueOneofCase.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo:
          if (SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo == null) {
            SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo();
          }
          SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo.MergeFrom(other.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo);
          break;
        case ValueOneofCase.SiemensOperateSnapshotItemDescriptorInfo:
          if (SiemensOperateSnapshotItemDescriptorInfo == null) {
            SiemensOperateSnapshotItemDescriptorInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensOperateSnapshotItemDescriptorInfo();
          }
          SiemensOperateSnapshotItemDescriptorInfo.MergeFrom(other.SiemensOperateSnapshotItemDescriptorInfo);
          break;
      }

      // Combines both unknown-field sets. The helper accepts null on either side, so an instance
      // without unknown fields can still take them from other.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage drives InternalMergeFrom through the IBufferMessage interface, so parsing
      // from a stream and from a buffer share the same tag loop.
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until the input ends, applies each known field to the oneof, and stores every
    /// other field in _unknownFields. Existing state is merged into, not reset.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. Since 0 is never a valid
      // tag, the loop cannot stop early on real data.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          // Any tag not listed below, including a known field number sent with a different wire
          // type, is kept as an unknown field rather than rejected.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Tag 10 is field 1 with wire type 2. This pattern repeats for every case below.
          case 10: {
            // A fresh nested message is built for every occurrence, so the object assigned below
            // is never shared with any earlier holder of the previous value.
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfo();
            // If the same alternative is already active, its contents are copied in first. A field
            // that appears twice in the input is then merged, which is the protobuf rule for
            // repeated nested messages.
            if (valueCase_ == ValueOneofCase.SnapshotItemDescriptorInfo) {
              subBuilder.MergeFrom(SnapshotItemDescriptorInfo);
            }
            // ReadMessage reads the length prefix and then parses exactly that many bytes into
            // subBuilder, on top of anything copied in the step above.
            input.ReadMessage(subBuilder);
            // Assigning through the property sets valueCase_. If the input holds tag 10 and later
            // tag 18, the second assignment replaces the first, so the last alternative in the
            // input wins.
            SnapshotItemDescriptorInfo = subBuilder;
            break;
          }
          // Tag 18 is field 2. It follows the same steps as tag 10, and a different alternative
          // read earlier is discarded when this one is assigned.
          case 18: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DockSnapshotItemDescriptorInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DockSnapshotItemDescriptorInfo();
            if (valueCase_ == ValueOneofCase.DockSnapshotItemDescriptorInfo) {
              subBuilder.MergeFrom(DockSnapshotItemDescriptorInfo);
            }
            input.ReadMessage(subBuilder);
            DockSnapshotItemDescriptorInfo = subBuilder;
            break;
          }
          case 26: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DornierSnapshotItemDescriptorInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DornierSnapshotItemDescriptorInfo();
            if (valueCase_ == ValueOneofCase.DornierSnapshotItemDescriptorInfo) {
              subBuilder.MergeFrom(DornierSnapshotItemDescriptorInfo);
            }
            input.ReadMessage(subBuilder);
            DornierSnapshotItemDescriptorInfo = subBuilder;
            break;
          }
          case 34: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.FanucSnapshotItemDescriptorInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.FanucSnapshotItemDescriptorInfo();
            if (valueCase_ == ValueOneofCase.FanucSnapshotItemDescriptorInfo) {
              subBuilder.MergeFrom(FanucSnapshotItemDescriptorInfo);
            }
            input.ReadMessage(subBuilder);
            FanucSnapshotItemDescriptorInfo = subBuilder;
            break;
          }
          case 42: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetSnapshotItemDescriptorInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetSnapshotItemDescriptorInfo();
            if (valueCase_ == ValueOneofCase.HaasMnetSnapshotItemDescriptorInfo) {
              subBuilder.MergeFrom(HaasMnetSnapshotItemDescriptorInfo);
            }
            input.ReadMessage(subBuilder);
            HaasMnetSnapshotItemDescriptorInfo = subBuilder;
            break;
          }
          case 50: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationSnapshotItemDescriptorInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationSnapshotItemDescriptorInfo();
            if (valueCase_ == ValueOneofCase.HaasNextGenerationSnapshotItemDescriptorInfo) {
              subBuilder.MergeFrom(HaasNextGenerationSnapshotItemDescriptorInfo);
            }
            input.ReadMessage(subBuilder);
            HaasNextGenerationSnapshotItemDescriptorInfo = subBuilder;
            break;
          }
          case 58: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialSnapshotItemDescriptorInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialSnapshotItemDescriptorInfo();
            if (valueCase_ == ValueOneofCase.HaasSerialSnapshotItemDescriptorInfo) {
              subBuilder.MergeFrom(HaasSerialSnapshotItemDescriptorInfo);
            }
            input.ReadMessage(subBuilder);
            HaasSerialSnapshotItemDescriptorInfo = subBuilder;
            break;
          }
          case 74: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmSnapshotItemDescriptorInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmSnapshotItemDescriptorInfo();
            if (valueCase_ == ValueOneofCase.IfmSnapshotItemDescriptorInfo) {
              subBuilder.MergeFrom(IfmSnapshotItemDescriptorInfo);
            }
            input.ReadMessage(subBuilder);
            IfmSnapshotItemDescriptorInfo = subBuilder;
            break;
          }
          case 90: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieSnapshotItemDescriptorInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieSnapshotItemDescriptorInfo();
            if (valueCase_ == ValueOneofCase.MayerAndCieSnapshotItemDescriptorInfo) {
              subBuilder.MergeFrom(MayerAndCieSnapshotItemDescriptorInfo);
            }
            input.ReadMessage(subBuilder);
            MayerAndCieSnapshotItemDescriptorInfo = subBuilder;
            break;
          }
          case 98: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakSnapshotItemDescriptorInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakSnapshotItemDescriptorInfo();
            if (valueCase_ == ValueOneofCase.MazakSnapshotItemDescriptorInfo) {
              subBuilder.MergeFrom(MazakSnapshotItemDescriptorInfo);
            }
            input.ReadMessage(subBuilder);
            MazakSnapshotItemDescriptorInfo = subBuilder;
            break;
          }
          case 106: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MitsubishiSnapshotItemDescriptorInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MitsubishiSnapshotItemDescriptorInfo();
            if (valueCase_ == ValueOneofCase.MitsubishiSnapshotItemDescriptorInfo) {
              subBuilder.MergeFrom(MitsubishiSnapshotItemDescriptorInfo);
            }
            input.ReadMessage(subBuilder);
            MitsubishiSnapshotItemDescriptorInfo = subBuilder;
            break;
          }
          case 114: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectSnapshotItemDescriptorInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectSnapshotItemDescriptorInfo();
            if (valueCase_ == ValueOneofCase.MtConnectSnapshotItemDescriptorInfo) {
              subBuilder.MergeFrom(MtConnectSnapshotItemDescriptorInfo);
            }
            input.ReadMessage(subBuilder);
            MtConnectSnapshotItemDescriptorInfo = subBuilder;
            break;
          }
          case 122: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaSnapshotItemDescriptorInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaSnapshotItemDescriptorInfo();
            if (valueCase_ == ValueOneofCase.OkumaSnapshotItemDescriptorInfo) {
              subBuilder.MergeFrom(OkumaSnapshotItemDescriptorInfo);
            }
            input.ReadMessage(subBuilder);
            OkumaSnapshotItemDescriptorInfo = subBuilder;
            break;
          }
          // ReadTag has already decoded the two bytes 138, 1 into the single value 138, so this
          // one case matches the two-byte tag written for field 17.
          case 138: {
            // As in the one-byte cases, the fresh object only starts from the current contents
            // when field 17 is already the active alternative.
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaSnapshotItemDescriptorInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaSnapshotItemDescriptorInfo();
            if (valueCase_ == ValueOneofCase.OpcUaSnapshotItemDescriptorInfo) {
              subBuilder.MergeFrom(OpcUaSnapshotItemDescriptorInfo);
            }
            input.ReadMessage(subBuilder);
            OpcUaSnapshotItemDescriptorInfo = subBuilder;
            break;
          }
          case 146: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedSnapshotItemDescriptorInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedSnapshotItemDescriptorInfo();
            if (valueCase_ == ValueOneofCase.SiemensAdvancedSnapshotItemDescriptorInfo) {
              subBuilder.MergeFrom(SiemensAdvancedSnapshotItemDescriptorInfo);
            }
            input.ReadMessage(subBuilder);
            SiemensAdvancedSnapshotItemDescriptorInfo = subBuilder;
            break;
          }
          case 154: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo();
            if (valueCase_ == ValueOneofCase.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo) {
              subBuilder.MergeFrom(SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo);
            }
            input.ReadMessage(subBuilder);
            SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo = subBuilder;
            break;
          }
          // Tag 162 is field 20, the highest field number in the oneof. Any larger tag falls to
          // the default branch and is kept as an unknown field.
          case 162: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensOperateSnapshotItemDescriptorInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensOperateSnapshotItemDescriptorInfo();
            if (valueCase_ == ValueOneofCase.SiemensOperateSnapshotItemDescriptorInfo) {
              subBuilder.MergeFrom(SiemensOperateSnapshotItemDescriptorInfo);
            }
            input.ReadMessage(subBuilder);
            // After this assignment the loop continues. Any later alternative tag in the same
            // input still replaces this value, and a later tag 162 merges into it.
            SiemensOperateSnapshotItemDescriptorInfo = subBuilder;
            break;
          }
        }
      }
    }
  }

}

#endregion Designer generated code
