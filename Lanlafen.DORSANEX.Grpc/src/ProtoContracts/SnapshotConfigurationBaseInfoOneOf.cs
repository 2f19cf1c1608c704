/*
 * Holds at most one of twenty snapshot configuration messages, tagged by a case enum, and converts
 * it to and from the protobuf binary wire format. Every typed property reads or writes the same
 * slot, value_, together with valueCase_, so setting one case drops whatever was held before.
 * Serializing runs WriteTo into InternalWriteTo, and CalculateSize must count the same tag bytes
 * that InternalWriteTo emits. Parsing runs Parser or MergeFrom(CodedInputStream) into
 * InternalMergeFrom, which switches on raw wire tags. Clone, Equals, GetHashCode and
 * MergeFrom(other) all dispatch on the active case, and fields the parser does not recognize are
 * kept in _unknownFields.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Designer generated code

using System.Diagnostics;
using System.CodeDom.Compiler;

namespace Lanlafen.DORSANEX.Grpc.ProtoContracts {

  /// <summary>Holder for OneOf values in the SnapshotConfigurationBaseInfoOneOf message.</summary>
  [DebuggerDisplay("{ToString(),nq}")]
  public sealed class SnapshotConfigurationBaseInfoOneOf : pb::IMessage<SnapshotConfigurationBaseInfoOneOf>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory makes an empty instance; parsing through it creates that
    /// instance and then fills it through InternalMergeFrom. The parser holds no per-message state,
    /// so one static instance serves every caller.
    /// </summary>
    private static readonly pb::MessageParser<SnapshotConfigurationBaseInfoOneOf> _parser = new pb::MessageParser<SnapshotConfigurationBaseInfoOneOf>(() => new SnapshotConfigurationBaseInfoOneOf());
    /// <summary>
    /// Wire fields whose tag matches no case in InternalMergeFrom are stored here, so they survive
    /// a read and a later write. It stays null until such a field is met. Clone, Equals,
    /// GetHashCode, CalculateSize and InternalWriteTo each take it into account.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Static entry point for parsing, for example Parser.ParseFrom(bytes), which returns a new
    /// message built by InternalMergeFrom.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SnapshotConfigurationBaseInfoOneOf> Parser { get { return _parser; } }

    /// <summary>
    /// Static schema description used by reflection and by the JSON formatter behind ToString.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Picks this message's entry by its position in the shared file descriptor's message list.
      // The index must match where this message sits in that list, or reflection would describe a
      // different message type.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[230]; }
    }

    /// <summary>
    /// Instance-level view of the same static descriptor, as required by the IMessage interface.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Names the field that currently holds the value. Each member's number equals the protobuf
    /// field number of its case, which is why the numbers have gaps. The same numbers appear as the
    /// FieldNumber constants and determine the wire tags used in InternalWriteTo and
    /// InternalMergeFrom.
    /// </summary>
    public enum ValueOneofCase {
      /// <summary>
      /// Nothing is set. A fresh instance, ClearValue, and assigning null to any case property all
      /// lead here.
      /// </summary>
      None = 0,
      /// <summary>
      /// Field 1 has wire tag 10: the field number shifted left by three bits is 8, and OR-ing in
      /// wire type 2 for length-delimited data gives 10.
      /// </summary>
      SnapshotConfigurationBaseInfo = 1,
      OpcUaSnapshotConfigurationInfo = 2,
      /// <summary>
      /// No case uses field number 3. A field-3 message on the wire has tag 26, which matches no
      /// case label in InternalMergeFrom, so it lands in _unknownFields instead of this oneof.
      /// </summary>
      DornierSnapshotConfigurationInfo = 4,
      FanucSnapshotConfigurationInfo = 5,
      HaasMnetSnapshotConfigurationInfo = 6,
      HaasNextGenerationSnapshotConfigurationInfo = 7,
      HaasSerialSnapshotConfigurationInfo = 8,
      /// <summary>
      /// Numbers 9 through 11 and 13 are absent from this enum, so fields with those numbers are
      /// kept as unknown fields when parsed.
      /// </summary>
      IfmSnapshotConfigurationInfo = 12,
      MayerAndCieSnapshotConfigurationInfo = 14,
      MazakSnapshotConfigurationInfo = 15,
      /// <summary>
      /// Field 16 is the first case whose tag value reaches 128, so its tag takes two varint bytes
      /// on the wire. Every case from here to the end of the enum costs two tag bytes instead of
      /// one.
      /// </summary>
      MitsubishiSnapshotConfigurationInfo = 16,
      MtConnectSnapshotConfigurationInfo = 17,
      MtConnectSubscriptionSnapshotConfigurationInfo = 18,
      OkumaSnapshotConfigurationInfo = 19,
      OkumaSubscriptionSnapshotConfigurationInfo = 20,
      SiemensAdvancedRequestSnapshotConfigurationInfo = 23,
      SiemensAdvancedSubscriptionSnapshotConfigurationInfo = 24,
      SiemensOperateSnapshotConfigurationInfo = 25,
      SiemensParameterSnapshotConfigurationInfo = 26,
      /// <summary>
      /// Highest field number in the oneof. It gives tag 27*8+2 = 218, which is written as the two
      /// bytes 218 and 1.
      /// </summary>
      VirtualSnapshotConfigurationInfo = 27,
    }
    /// <summary>
    /// Single storage slot shared by all twenty cases. Its runtime type always matches valueCase_
    /// when valueCase_ is not None, because every setter writes both fields together. The getters
    /// rely on that match to cast without checking.
    /// </summary>
    private object value_;
    /// <summary>
    /// Discriminator that tells which property may read value_. Every property getter compares
    /// against it and returns null on a mismatch.
    /// </summary>
    private ValueOneofCase valueCase_ = ValueOneofCase.None;
    /// <summary>
    /// Use this to find out which case is set before reading a property, since every non-matching
    /// property simply returns null.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ValueOneofCase ValueCase {
      get { return valueCase_; }
    }

    /// <summary>
    /// Returns the message to the empty state: afterwards every case property returns null and
    /// nothing is written on serialization. Unknown fields are left as they are.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearValue() {
      // The case is reset together with the value, so the invariant that valueCase_ describes
      // value_ still holds.
      valueCase_ = ValueOneofCase.None;
      // Dropping the reference also stops this message from keeping the previous sub-message
      // alive.
      value_ = null;
    }

    /// <summary>
    /// Starts with valueCase_ at None and value_ null, so the message begins empty and serializes
    /// to zero bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SnapshotConfigurationBaseInfoOneOf() {
    }

    /// <summary>
    /// Makes a deep copy. The active sub-message is cloned rather than shared, so changing the copy
    /// does not affect the original. For example, an original holding the field-5 case produces a
    /// copy with its own clone of that value and ValueCase set to the field-5 case.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SnapshotConfigurationBaseInfoOneOf(SnapshotConfigurationBaseInfoOneOf other) : this() {
      // Exactly one branch runs for a set case. When other is empty (None) no branch matches and
      // the copy stays empty.
      switch (other.ValueCase) {
        case ValueOneofCase.SnapshotConfigurationBaseInfo:
          // Assigning through the property sets valueCase_ as well, so the copy reports the same
          // case as the source.
          SnapshotConfigurationBaseInfo = other.SnapshotConfigurationBaseInfo.Clone();
          break;
        case ValueOneofCase.OpcUaSnapshotConfigurationInfo:
          OpcUaSnapshotConfigurationInfo = other.OpcUaSnapshotConfigurationInfo.Clone();
          break;
        case ValueOneofCase.DornierSnapshotConfigurationInfo:
          DornierSnapshotConfigurationInfo = other.DornierSnapshotConfigurationInfo.Clone();
          break;
        case ValueOneofCase.FanucSnapshotConfigurationInfo:
          FanucSnapshotConfigurationInfo = other.FanucSnapshotConfigurationInfo.Clone();
          break;
        case ValueOneofCase.HaasMnetSnapshotConfigurationInfo:
          HaasMnetSnapshotConfigurationInfo = other.HaasMnetSnapshotConfigurationInfo.Clone();
          break;
        case ValueOneofCase.HaasNextGenerationSnapshotConfigurationInfo:
          HaasNextGenerationSnapshotConfigurationInfo = other.HaasNextGenerationSnapshotConfigurationInfo.Clone();
          break;
        case ValueOneofCase.HaasSerialSnapshotConfigurationInfo:
          HaasSerialSnapshotConfigurationInfo = other.HaasSerialSnapshotConfigurationInfo.Clone();
          break;
        case ValueOneofCase.IfmSnapshotConfigurationInfo:
          IfmSnapshotConfigurationInfo = other.IfmSnapshotConfigurationInfo.Clone();
          break;
        case ValueOneofCase.MayerAndCieSnapshotConfigurationInfo:
          MayerAndCieSnapshotConfigurationInfo = other.MayerAndCieSnapshotConfigurationInfo.Clone();
          break;
        case ValueOneofCase.MazakSnapshotConfigurationInfo:
          MazakSnapshotConfigurationInfo = other.MazakSnapshotConfigurationInfo.Clone();
          break;
        case ValueOneofCase.MitsubishiSnapshotConfigurationInfo:
          MitsubishiSnapshotConfigurationInfo = other.MitsubishiSnapshotConfigurationInfo.Clone();
          break;
        case ValueOneofCase.MtConnectSnapshotConfigurationInfo:
          MtConnectSnapshotConfigurationInfo = other.MtConnectSnapshotConfigurationInfo.Clone();
          break;
        case ValueOneofCase.MtConnectSubscriptionSnapshotConfigurationInfo:
          MtConnectSubscriptionSnapshotConfigurationInfo = other.MtConnectSubscriptionSnapshotConfigurationInfo.Clone();
          break;
        case ValueOneofCase.OkumaSnapshotConfigurationInfo:
          OkumaSnapshotConfigurationInfo = other.OkumaSnapshotConfigurationInfo.Clone();
          break;
        case ValueOneofCase.OkumaSubscriptionSnapshotConfigurationInfo:
          OkumaSubscriptionSnapshotConfigurationInfo = other.OkumaSubscriptionSnapshotConfigurationInfo.Clone();
          break;
        case ValueOneofCase.SiemensAdvancedRequestSnapshotConfigurationInfo:
          SiemensAdvancedRequestSnapshotConfigurationInfo = other.SiemensAdvancedRequestSnapshotConfigurationInfo.Clone();
          break;
        case ValueOneofCase.SiemensAdvancedSubscriptionSnapshotConfigurationInfo:
          SiemensAdvancedSubscriptionSnapshotConfigurationInfo = other.SiemensAdvancedSubscriptionSnapshotConfigurationInfo.Clone();
          break;
        case ValueOneofCase.SiemensOperateSnapshotConfigurationInfo:
          SiemensOperateSnapshotConfigurationInfo = other.SiemensOperateSnapshotConfigurationInfo.Clone();
          break;
        case ValueOneofCase.SiemensParameterSnapshotConfigurationInfo:
          SiemensParameterSnapshotConfigurationInfo = other.SiemensParameterSnapshotConfigurationInfo.Clone();
          break;
        // Last case. Any case added to the enum needs a branch here too, or copies of messages
        // holding that case would come out empty.
        case ValueOneofCase.VirtualSnapshotConfigurationInfo:
          VirtualSnapshotConfigurationInfo = other.VirtualSnapshotConfigurationInfo.Clone();
          break;
      }

      // Unknown fields are copied as well, so a clone writes the same bytes as its source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Same as the copy constructor: a deep copy with no references to sub-messages shared between
    /// the two.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SnapshotConfigurationBaseInfoOneOf Clone() {
      return new SnapshotConfigurationBaseInfoOneOf(this);
    }

    /// <summary>Field number for the "SnapshotConfigurationBaseInfo" field.</summary>
    public const int SnapshotConfigurationBaseInfoFieldNumber = 1;
    /// <summary>
    /// Case for field 1. Like every case property below, it reads and writes the shared value_
    /// slot.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SnapshotConfigurationBaseInfo SnapshotConfigurationBaseInfo {
      // The cast cannot fail: valueCase_ only equals this case after this setter stored a value of
      // this type. Whenever another case is set, the getter returns null instead.
      get { return valueCase_ == ValueOneofCase.SnapshotConfigurationBaseInfo ? (SnapshotConfigurationBaseInfo) value_ : null; }
      // Setting any case replaces whatever was held before, even a value of a different case. For
      // example, assigning null here while the field-15 case is active clears value_ and sets the
      // case to None, which removes the field-15 value as well.
      set {
        // The caller's instance itself is stored, not a copy, so later changes to it show through
        // this message. Pass a Clone() when an independent value is needed.
        value_ = value;
        // A null value turns the whole oneof off rather than leaving a case with no value, which
        // keeps serialization from ever writing a null message.
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.SnapshotConfigurationBaseInfo;
      }
    }

    /// <summary>Field number for the "OpcUaSnapshotConfigurationInfo" field.</summary>
    public const int OpcUaSnapshotConfigurationInfoFieldNumber = 2;
    /// <summary>
    /// Case for field 2. It follows the same getter and setter pattern as field 1, with wire tag
    /// 2*8+2 = 18.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaSnapshotConfigurationInfo OpcUaSnapshotConfigurationInfo {
      get { return valueCase_ == ValueOneofCase.OpcUaSnapshotConfigurationInfo ? (OpcUaSnapshotConfigurationInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.OpcUaSnapshotConfigurationInfo;
      }
    }

    /// <summary>Field number for the "DornierSnapshotConfigurationInfo" field.</summary>
    public const int DornierSnapshotConfigurationInfoFieldNumber = 4;
    /// <summary>
    /// Case for field 4; field 3 is not part of this oneof. Its wire tag is 4*8+2 = 34.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DornierSnapshotConfigurationInfo DornierSnapshotConfigurationInfo {
      get { return valueCase_ == ValueOneofCase.DornierSnapshotConfigurationInfo ? (DornierSnapshotConfigurationInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.DornierSnapshotConfigurationInfo;
      }
    }

    /// <summary>Field number for the "FanucSnapshotConfigurationInfo" field.</summary>
    public const int FanucSnapshotConfigurationInfoFieldNumber = 5;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public FanucSnapshotConfigurationInfo FanucSnapshotConfigurationInfo {
      get { return valueCase_ == ValueOneofCase.FanucSnapshotConfigurationInfo ? (FanucSnapshotConfigurationInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.FanucSnapshotConfigurationInfo;
      }
    }

    /// <summary>Field number for the "HaasMnetSnapshotConfigurationInfo" field.</summary>
    public const int HaasMnetSnapshotConfigurationInfoFieldNumber = 6;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public HaasMnetSnapshotConfigurationInfo HaasMnetSnapshotConfigurationInfo {
      get { return valueCase_ == ValueOneofCase.HaasMnetSnapshotConfigurationInfo ? (HaasMnetSnapshotConfigurationInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.HaasMnetSnapshotConfigurationInfo;
      }
    }

    /// <summary>Field number for the "HaasNextGenerationSnapshotConfigurationInfo" field.</summary>
    public const int HaasNextGenerationSnapshotConfigurationInfoFieldNumber = 7;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public HaasNextGenerationSnapshotConfigurationInfo HaasNextGenerationSnapshotConfigurationInfo {
      get { return valueCase_ == ValueOneofCase.HaasNextGenerationSnapshotConfigurationInfo ? (HaasNextGenerationSnapshotConfigurationInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.HaasNextGenerationSnapshotConfigurationInfo;
      }
    }

    /// <summary>Field number for the "HaasSerialSnapshotConfigurationInfo" field.</summary>
    public const int HaasSerialSnapshotConfigurationInfoFieldNumber = 8;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public HaasSerialSnapshotConfigurationInfo HaasSerialSnapshotConfigurationInfo {
      get { return valueCase_ == ValueOneofCase.HaasSerialSnapshotConfigurationInfo ? (HaasSerialSnapshotConfigurationInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.HaasSerialSnapshotConfigurationInfo;
      }
    }

    /// <summary>Field number for the "IfmSnapshotConfigurationInfo" field.</summary>
    public const int IfmSnapshotConfigurationInfoFieldNumber = 12;
    /// <summary>
    /// Case for field 12, wire tag 12*8+2 = 98, still a single tag byte.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public IfmSnapshotConfigurationInfo IfmSnapshotConfigurationInfo {
      get { return valueCase_ == ValueOneofCase.IfmSnapshotConfigurationInfo ? (IfmSnapshotConfigurationInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.IfmSnapshotConfigurationInfo;
      }
    }

    /// <summary>Field number for the "MayerAndCieSnapshotConfigurationInfo" field.</summary>
    public const int MayerAndCieSnapshotConfigurationInfoFieldNumber = 14;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MayerAndCieSnapshotConfigurationInfo MayerAndCieSnapshotConfigurationInfo {
      get { return valueCase_ == ValueOneofCase.MayerAndCieSnapshotConfigurationInfo ? (MayerAndCieSnapshotConfigurationInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.MayerAndCieSnapshotConfigurationInfo;
      }
    }

    /// <summary>Field number for the "MazakSnapshotConfigurationInfo" field.</summary>
    public const int MazakSnapshotConfigurationInfoFieldNumber = 15;
    /// <summary>
    /// Case for field 15. This is the highest field number whose tag fits in one byte: 15*8+2 =
    /// 122, which is below 128.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MazakSnapshotConfigurationInfo MazakSnapshotConfigurationInfo {
      get { return valueCase_ == ValueOneofCase.MazakSnapshotConfigurationInfo ? (MazakSnapshotConfigurationInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.MazakSnapshotConfigurationInfo;
      }
    }

    /// <summary>Field number for the "MitsubishiSnapshotConfigurationInfo" field.</summary>
    public const int MitsubishiSnapshotConfigurationInfoFieldNumber = 16;
    /// <summary>
    /// Case for field 16, the first case whose tag needs two bytes on the wire (see InternalWriteTo
    /// and CalculateSize).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MitsubishiSnapshotConfigurationInfo MitsubishiSnapshotConfigurationInfo {
      get { return valueCase_ == ValueOneofCase.MitsubishiSnapshotConfigurationInfo ? (MitsubishiSnapshotConfigurationInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.MitsubishiSnapshotConfigurationInfo;
      }
    }

    /// <summary>Field number for the "MtConnectSnapshotConfigurationInfo" field.</summary>
    public const int MtConnectSnapshotConfigurationInfoFieldNumber = 17;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MtConnectSnapshotConfigurationInfo MtConnectSnapshotConfigurationInfo {
      get { return valueCase_ == ValueOneofCase.MtConnectSnapshotConfigurationInfo ? (MtConnectSnapshotConfigurationInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.MtConnectSnapshotConfigurationInfo;
      }
    }

    /// <summary>Field number for the "MtConnectSubscriptionSnapshotConfigurationInfo" field.</summary>
    public const int MtConnectSubscriptionSnapshotConfigurationInfoFieldNumber = 18;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MtConnectSubscriptionSnapshotConfigurationInfo MtConnectSubscriptionSnapshotConfigurationInfo {
      get { return valueCase_ == ValueOneofCase.MtConnectSubscriptionSnapshotConfigurationInfo ? (MtConnectSubscriptionSnapshotConfigurationInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.MtConnectSubscriptionSnapshotConfigurationInfo;
      }
    }

    /// <summary>Field number for the "OkumaSnapshotConfigurationInfo" field.</summary>
    public const int OkumaSnapshotConfigurationInfoFieldNumber = 19;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OkumaSnapshotConfigurationInfo OkumaSnapshotConfigurationInfo {
      get { return valueCase_ == ValueOneofCase.OkumaSnapshotConfigurationInfo ? (OkumaSnapshotConfigurationInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.OkumaSnapshotConfigurationInfo;
      }
    }

    /// <summary>Field number for the "OkumaSubscriptionSnapshotConfigurationInfo" field.</summary>
    public const int OkumaSubscriptionSnapshotConfigurationInfoFieldNumber = 20;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OkumaSubscriptionSnapshotConfigurationInfo OkumaSubscriptionSnapshotConfigurationInfo {
      get { return valueCase_ == ValueOneofCase.OkumaSubscriptionSnapshotConfigurationInfo ? (OkumaSubscriptionSnapshotConfigurationInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.OkumaSubscriptionSnapshotConfigurationInfo;
      }
    }

    /// <summary>Field number for the "SiemensAdvancedRequestSnapshotConfigurationInfo" field.</summary>
    public const int SiemensAdvancedRequestSnapshotConfigurationInfoFieldNumber = 23;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SiemensAdvancedRequestSnapshotConfigurationInfo SiemensAdvancedRequestSnapshotConfigurationInfo {
      get { return valueCase_ == ValueOneofCase.SiemensAdvancedRequestSnapshotConfigurationInfo ? (SiemensAdvancedRequestSnapshotConfigurationInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.SiemensAdvancedRequestSnapshotConfigurationInfo;
      }
    }

    /// <summary>Field number for the "SiemensAdvancedSubscriptionSnapshotConfigurationInfo" field.</summary>
    public const int SiemensAdvancedSubscriptionSnapshotConfigurationInfoFieldNumber = 24;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SiemensAdvancedSubscriptionSnapshotConfigurationInfo SiemensAdvancedSubscriptionSnapshotConfigurationInfo {
      get { return valueCase_ == ValueOneofCase.SiemensAdvancedSubscriptionSnapshotConfigurationInfo ? (SiemensAdvancedSubscriptionSnapshotConfigurationInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.SiemensAdvancedSubscriptionSnapshotConfigurationInfo;
      }
    }

    /// <summary>Field number for the "SiemensOperateSnapshotConfigurationInfo" field.</summary>
    public const int SiemensOperateSnapshotConfigurationInfoFieldNumber = 25;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SiemensOperateSnapshotConfigurationInfo SiemensOperateSnapshotConfigurationInfo {
      get { return valueCase_ == ValueOneofCase.SiemensOperateSnapshotConfigurationInfo ? (SiemensOperateSnapshotConfigurationInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.SiemensOperateSnapshotConfigurationInfo;
      }
    }

    /// <summary>Field number for the "SiemensParameterSnapshotConfigurationInfo" field.</summary>
    public const int SiemensParameterSnapshotConfigurationInfoFieldNumber = 26;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SiemensParameterSnapshotConfigurationInfo SiemensParameterSnapshotConfigurationInfo {
      get { return valueCase_ == ValueOneofCase.SiemensParameterSnapshotConfigurationInfo ? (SiemensParameterSnapshotConfigurationInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.SiemensParameterSnapshotConfigurationInfo;
      }
    }

    /// <summary>Field number for the "VirtualSnapshotConfigurationInfo" field.</summary>
    public const int VirtualSnapshotConfigurationInfoFieldNumber = 27;
    /// <summary>
    /// Case for field 27, the last case in the oneof, whose two-byte tag is 218 followed by 1.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public VirtualSnapshotConfigurationInfo VirtualSnapshotConfigurationInfo {
      get { return valueCase_ == ValueOneofCase.VirtualSnapshotConfigurationInfo ? (VirtualSnapshotConfigurationInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.VirtualSnapshotConfigurationInfo;
      }
    }

    /// <summary>
    /// Any argument that is not this type, including null, becomes null through the as-cast, so the
    /// typed Equals returns false for it.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Forwards to the typed overload so both paths use the same comparison.
      return Equals(other as SnapshotConfigurationBaseInfoOneOf);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SnapshotConfigurationBaseInfoOneOf other) {
      // A null argument is never equal, which covers the failed cast from the object overload.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Shortcut for comparing an instance with itself, which skips the twenty property
      // comparisons.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Each line compares one case through its getter. The getter returns null for an inactive
      // case, so two messages holding different cases differ at the first case either one holds.
      // object.Equals treats two nulls as equal and otherwise calls the sub-message's own Equals,
      // so active values are compared by content.
      if (!object.Equals(SnapshotConfigurationBaseInfo, other.SnapshotConfigurationBaseInfo)) return false;
      if (!object.Equals(OpcUaSnapshotConfigurationInfo, other.OpcUaSnapshotConfigurationInfo)) return false;
      if (!object.Equals(DornierSnapshotConfigurationInfo, other.DornierSnapshotConfigurationInfo)) return false;
      if (!object.Equals(FanucSnapshotConfigurationInfo, other.FanucSnapshotConfigurationInfo)) return false;
      if (!object.Equals(HaasMnetSnapshotConfigurationInfo, other.HaasMnetSnapshotConfigurationInfo)) return false;
      if (!object.Equals(HaasNextGenerationSnapshotConfigurationInfo, other.HaasNextGenerationSnapshotConfigurationInfo)) return false;
      if (!object.Equals(HaasSerialSnapshotConfigurationInfo, other.HaasSerialSnapshotConfigurationInfo)) return false;
      if (!object.Equals(IfmSnapshotConfigurationInfo, other.IfmSnapshotConfigurationInfo)) return false;
      if (!object.Equals(MayerAndCieSnapshotConfigurationInfo, other.MayerAndCieSnapshotConfigurationInfo)) return false;
      if (!object.Equals(MazakSnapshotConfigurationInfo, other.MazakSnapshotConfigurationInfo)) return false;
      if (!object.Equals(MitsubishiSnapshotConfigurationInfo, other.MitsubishiSnapshotConfigurationInfo)) return false;
      if (!object.Equals(MtConnectSnapshotConfigurationInfo, other.MtConnectSnapshotConfigurationInfo)) return false;
      if (!object.Equals(MtConnectSubscriptionSnapshotConfigurationInfo, other.MtConnectSubscriptionSnapshotConfigurationInfo)) return false;
      if (!object.Equals(OkumaSnapshotConfigurationInfo, other.OkumaSnapshotConfigurationInfo)) return false;
      if (!object.Equals(OkumaSubscriptionSnapshotConfigurationInfo, other.OkumaSubscriptionSnapshotConfigurationInfo)) return false;
      if (!object.Equals(SiemensAdvancedRequestSnapshotConfigurationInfo, other.SiemensAdvancedRequestSnapshotConfigurationInfo)) return false;
      if (!object.Equals(SiemensAdvancedSubscriptionSnapshotConfigurationInfo, other.SiemensAdvancedSubscriptionSnapshotConfigurationInfo)) return false;
      if (!object.Equals(SiemensOperateSnapshotConfigurationInfo, other.SiemensOperateSnapshotConfigurationInfo)) return false;
      if (!object.Equals(SiemensParameterSnapshotConfigurationInfo, other.SiemensParameterSnapshotConfigurationInfo)) return false;
      if (!object.Equals(VirtualSnapshotConfigurationInfo, other.VirtualSnapshotConfigurationInfo)) return false;
      // Decides the result when both messages are empty, or when all property comparisons passed
      // because both hold the same case.
      if (ValueCase != other.ValueCase) return false;
      // Two messages that differ only in their kept unknown fields are not equal. Two null sets
      // compare equal here.
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Matches Equals: it mixes in only the active value, the case number and the unknown fields,
    /// so equal messages get equal hashes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts from 1 so that an empty message, with case None (0) and no unknown fields, hashes
      // to 1.
      int hash = 1;
      // At most one of these twenty lines runs, since valueCase_ holds one case. The matching
      // getter therefore returns a non-null value, and calling GetHashCode on it cannot hit null.
      if (valueCase_ == ValueOneofCase.SnapshotConfigurationBaseInfo) hash ^= SnapshotConfigurationBaseInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.OpcUaSnapshotConfigurationInfo) hash ^= OpcUaSnapshotConfigurationInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.DornierSnapshotConfigurationInfo) hash ^= DornierSnapshotConfigurationInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.FanucSnapshotConfigurationInfo) hash ^= FanucSnapshotConfigurationInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.HaasMnetSnapshotConfigurationInfo) hash ^= HaasMnetSnapshotConfigurationInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.HaasNextGenerationSnapshotConfigurationInfo) hash ^= HaasNextGenerationSnapshotConfigurationInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.HaasSerialSnapshotConfigurationInfo) hash ^= HaasSerialSnapshotConfigurationInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.IfmSnapshotConfigurationInfo) hash ^= IfmSnapshotConfigurationInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.MayerAndCieSnapshotConfigurationInfo) hash ^= MayerAndCieSnapshotConfigurationInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.MazakSnapshotConfigurationInfo) hash ^= MazakSnapshotConfigurationInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.MitsubishiSnapshotConfigurationInfo) hash ^= MitsubishiSnapshotConfigurationInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.MtConnectSnapshotConfigurationInfo) hash ^= MtConnectSnapshotConfigurationInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.MtConnectSubscriptionSnapshotConfigurationInfo) hash ^= MtConnectSubscriptionSnapshotConfigurationInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.OkumaSnapshotConfigurationInfo) hash ^= OkumaSnapshotConfigurationInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.OkumaSubscriptionSnapshotConfigurationInfo) hash ^= OkumaSubscriptionSnapshotConfigurationInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.SiemensAdvancedRequestSnapshotConfigurationInfo) hash ^= SiemensAdvancedRequestSnapshotConfigurationInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.SiemensAdvancedSubscriptionSnapshotConfigurationInfo) hash ^= SiemensAdvancedSubscriptionSnapshotConfigurationInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.SiemensOperateSnapshotConfigurationInfo) hash ^= SiemensOperateSnapshotConfigurationInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.SiemensParameterSnapshotConfigurationInfo) hash ^= SiemensParameterSnapshotConfigurationInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.VirtualSnapshotConfigurationInfo) hash ^= VirtualSnapshotConfigurationInfo.GetHashCode();
      // The case number is XOR-ed in so that equal sub-message hashes under two different cases
      // still tend to give different results. For example, the field-2 case adds 2 and the
      // field-27 case adds 27.
      hash ^= (int) valueCase_;
      // Unknown fields take part only when some were kept during parsing.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    /// <summary>
    /// Returns the message in JSON form for logs and the debugger, as used by the DebuggerDisplay
    /// attribute above.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Public write entry point. The stream calls back into InternalWriteTo through the
    /// IBufferMessage interface.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes the active case as a tag followed by a length-prefixed sub-message, then any kept
    /// unknown fields. At most one branch can match, so at most one known field is written, and an
    /// empty message with no unknown fields writes nothing.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag is the precomputed value (field << 3) | 2, meaning length-delimited. These tags
      // must stay in step with the case labels in InternalMergeFrom, or written data would be read
      // back as unknown fields.
      if (valueCase_ == ValueOneofCase.SnapshotConfigurationBaseInfo) {
        // 10 is field 1 with wire type 2. WriteMessage then writes the sub-message length as a
        // varint, followed by its bytes.
        output.WriteRawTag(10);
        output.WriteMessage(SnapshotConfigurationBaseInfo);
      }
      if (valueCase_ == ValueOneofCase.OpcUaSnapshotConfigurationInfo) {
        // 18 = 2*8+2, for field 2.
        output.WriteRawTag(18);
        output.WriteMessage(OpcUaSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.DornierSnapshotConfigurationInfo) {
        // 34 = 4*8+2, for field 4.
        output.WriteRawTag(34);
        output.WriteMessage(DornierSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.FanucSnapshotConfigurationInfo) {
        output.WriteRawTag(42);
        output.WriteMessage(FanucSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.HaasMnetSnapshotConfigurationInfo) {
        output.WriteRawTag(50);
        output.WriteMessage(HaasMnetSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.HaasNextGenerationSnapshotConfigurationInfo) {
        output.WriteRawTag(58);
        output.WriteMessage(HaasNextGenerationSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.HaasSerialSnapshotConfigurationInfo) {
        output.WriteRawTag(66);
        output.WriteMessage(HaasSerialSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.IfmSnapshotConfigurationInfo) {
        // 98 = 12*8+2, for field 12. It is still below 128, so a single raw byte is enough.
        output.WriteRawTag(98);
        output.WriteMessage(IfmSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.MayerAndCieSnapshotConfigurationInfo) {
        output.WriteRawTag(114);
        output.WriteMessage(MayerAndCieSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.MazakSnapshotConfigurationInfo) {
        // 122 = 15*8+2, for field 15, the last single-byte tag.
        output.WriteRawTag(122);
        output.WriteMessage(MazakSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.MitsubishiSnapshotConfigurationInfo) {
        // Field 16 gives tag 130, which needs two varint bytes: the low seven bits (2) with the
        // continuation bit set make 130, and the remaining 130 >> 7 = 1 follows. That gives the
        // bytes 130 and 1, and CalculateSize counts 2 for them.
        output.WriteRawTag(130, 1);
        output.WriteMessage(MitsubishiSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.MtConnectSnapshotConfigurationInfo) {
        // Field 17 gives tag 138, written as 138 and 1 by the same varint rule.
        output.WriteRawTag(138, 1);
        output.WriteMessage(MtConnectSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.MtConnectSubscriptionSnapshotConfigurationInfo) {
        output.WriteRawTag(146, 1);
        output.WriteMessage(MtConnectSubscriptionSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.OkumaSnapshotConfigurationInfo) {
        output.WriteRawTag(154, 1);
        output.WriteMessage(OkumaSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.OkumaSubscriptionSnapshotConfigurationInfo) {
        output.WriteRawTag(162, 1);
        output.WriteMessage(OkumaSubscriptionSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.SiemensAdvancedRequestSnapshotConfigurationInfo) {
        // Field 23 gives tag 186, written as 186 and 1.
        output.WriteRawTag(186, 1);
        output.WriteMessage(SiemensAdvancedRequestSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.SiemensAdvancedSubscriptionSnapshotConfigurationInfo) {
        output.WriteRawTag(194, 1);
        output.WriteMessage(SiemensAdvancedSubscriptionSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.SiemensOperateSnapshotConfigurationInfo) {
        output.WriteRawTag(202, 1);
        output.WriteMessage(SiemensOperateSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.SiemensParameterSnapshotConfigurationInfo) {
        output.WriteRawTag(210, 1);
        output.WriteMessage(SiemensParameterSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.VirtualSnapshotConfigurationInfo) {
        // Field 27 gives tag 218, written as 218 and 1.
        output.WriteRawTag(218, 1);
        output.WriteMessage(VirtualSnapshotConfigurationInfo);
      }
      // Kept unknown fields are written after the known field, so a parse followed by a write
      // keeps them, although their order relative to the known field may change.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Returns the exact number of bytes InternalWriteTo will write. The library uses it to size
    /// buffers and length prefixes, so each tag-byte count here must match the bytes written there.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // An empty message with no unknown fields has size 0.
      int size = 0;
      if (valueCase_ == ValueOneofCase.SnapshotConfigurationBaseInfo) {
        // 1 counts the single tag byte (10). ComputeMessageSize adds the varint length prefix plus
        // the sub-message's own size. For example, a 5-byte sub-message gives 1 + 1 + 5 = 7.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SnapshotConfigurationBaseInfo);
      }
      if (valueCase_ == ValueOneofCase.OpcUaSnapshotConfigurationInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(OpcUaSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.DornierSnapshotConfigurationInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DornierSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.FanucSnapshotConfigurationInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(FanucSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.HaasMnetSnapshotConfigurationInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(HaasMnetSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.HaasNextGenerationSnapshotConfigurationInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(HaasNextGenerationSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.HaasSerialSnapshotConfigurationInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(HaasSerialSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.IfmSnapshotConfigurationInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(IfmSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.MayerAndCieSnapshotConfigurationInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(MayerAndCieSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.MazakSnapshotConfigurationInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(MazakSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.MitsubishiSnapshotConfigurationInfo) {
        // 2 counts the two-byte tag 130, 1 for field 16. The same applies to every case from here
        // on. A 200-byte sub-message gives 2 + 2 + 200 = 204, because the length 200 itself needs
        // two varint bytes.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(MitsubishiSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.MtConnectSnapshotConfigurationInfo) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(MtConnectSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.MtConnectSubscriptionSnapshotConfigurationInfo) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(MtConnectSubscriptionSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.OkumaSnapshotConfigurationInfo) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(OkumaSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.OkumaSubscriptionSnapshotConfigurationInfo) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(OkumaSubscriptionSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.SiemensAdvancedRequestSnapshotConfigurationInfo) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SiemensAdvancedRequestSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.SiemensAdvancedSubscriptionSnapshotConfigurationInfo) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SiemensAdvancedSubscriptionSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.SiemensOperateSnapshotConfigurationInfo) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SiemensOperateSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.SiemensParameterSnapshotConfigurationInfo) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SiemensParameterSnapshotConfigurationInfo);
      }
      if (valueCase_ == ValueOneofCase.VirtualSnapshotConfigurationInfo) {
        // Last case, field 27, with its two-byte tag.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(VirtualSnapshotConfigurationInfo);
      }
      // Unknown fields add their own encoded size, matching the bytes InternalWriteTo writes for
      // them.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Merges another message's content into this one by protobuf rules. When both hold the same
    /// case, the sub-messages are merged field by field. When the cases differ, other's case
    /// replaces this message's value. When other is empty, only the unknown fields are merged.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SnapshotConfigurationBaseInfoOneOf other) {
      // A null source is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // Dispatches on the source's case. When the source is None no branch runs, and this message
      // keeps its current value.
      switch (other.ValueCase) {
        case ValueOneofCase.SnapshotConfigurationBaseInfo:
          // The getter returns null both when nothing is set and when a different case is active.
          // In both situations the new empty instance replaces value_, so the old value of another
          // case is dropped. For example, if this message holds the field-15 case and other holds
          // field 2, the field-15 value is discarded.
          if (SnapshotConfigurationBaseInfo == null) {
            SnapshotConfigurationBaseInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo();
          }
          // Merges into the instance already held, which changes it in place, so anyone else
          // holding that same instance sees the change. Fields set in other overwrite or extend
          // those already present.
          SnapshotConfigurationBaseInfo.MergeFrom(other.SnapshotConfigurationBaseInfo);
          break;
        case ValueOneofCase.OpcUaSnapshotConfigurationInfo:
          if (OpcUaSnapshotConfigurationInfo == null) {
            OpcUaSnapshotConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaSnapshotConfigurationInfo();
          }
          OpcUaSnapshotConfigurationInfo.MergeFrom(other.OpcUaSnapshotConfigurationInfo);
          break;
        case ValueOneofCase.DornierSnapshotConfigurationInfo:
          if (DornierSnapshotConfigurationInfo == null) {
            DornierSnapshotConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DornierSnapshotConfigurationInfo();
          }
          DornierSnapshotConfigurationInfo.MergeFrom(other.DornierSnapshotConfigurationInfo);
          break;
        case ValueOneofCase.FanucSnapshotConfigurationInfo:
          if (FanucSnapshotConfigurationInfo == null) {
            FanucSnapshotConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.FanucSnapshotConfigurationInfo();
          }
          FanucSnapshotConfigurationInfo.MergeFrom(other.FanucSnapshotConfigurationInfo);
          break;
        case ValueOneofCase.HaasMnetSnapshotConfigurationInfo:
          if (HaasMnetSnapshotConfigurationInfo == null) {
            HaasMnetSnapshotConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetSnapshotConfigurationInfo();
          }
          HaasMnetSnapshotConfigurationInfo.MergeFrom(other.HaasMnetSnapshotConfigurationInfo);
          break;
        case ValueOneofCase.HaasNextGenerationSnapshotConfigurationInfo:
          if (HaasNextGenerationSnapshotConfigurationInfo == null) {
            HaasNextGenerationSnapshotConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationSnapshotConfigurationInfo();
          }
          HaasNextGenerationSnapshotConfigurationInfo.MergeFrom(other.HaasNextGenerationSnapshotConfigurationInfo);
          break;
        case ValueOneofCase.HaasSerialSnapshotConfigurationInfo:
          if (HaasSerialSnapshotConfigurationInfo == null) {
            HaasSerialSnapshotConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialSnapshotConfigurationInfo();
          }
          HaasSerialSnapshotConfigurationInfo.MergeFrom(other.HaasSerialSnapshotConfigurationInfo);
          break;
        case ValueOneofCase.IfmSnapshotConfigurationInfo:
          if (IfmSnapshotConfigurationInfo == null) {
            IfmSnapshotConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmSnapshotConfigurationInfo();
          }
          IfmSnapshotConfigurationInfo.MergeFrom(other.IfmSnapshotConfigurationInfo);
          break;
        case ValueOneofCase.MayerAndCieSnapshotConfigurationInfo:
          if (MayerAndCieSnapshotConfigurationInfo == null) {
            MayerAndCieSnapshotConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieSnapshotConfigurationInfo();
          }
          MayerAndCieSnapshotConfigurationInfo.MergeFrom(other.MayerAndCieSnapshotConfigurationInfo);
          break;
        case ValueOneofCase.MazakSnapshotConfigurationInfo:
          if (MazakSnapshotConfigurationInfo == null) {
            MazakSnapshotConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakSnapshotConfigurationInfo();
          }
          MazakSnapshotConfigurationInfo.MergeFrom(other.MazakSnapshotConfigurationInfo);
          break;
        // From here on the fields have numbers of 16 and above. Their merge logic is identical to
        // the cases above, because tag width only matters on the wire.
        case ValueOneofCase.MitsubishiSnapshotConfigurationInfo:
          if (MitsubishiSnapshotConfigurationInfo == null) {
            MitsubishiSnapshotConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MitsubishiSnapshotConfigurationInfo();
          }
          MitsubishiSnapshotConfigurationInfo.MergeFrom(other.MitsubishiSnapshotConfigurationInfo);
          break;
        case ValueOneofCase.MtConnectSnapshotConfigurationInfo:
          if (MtConnectSnapshotConfigurationInfo == null) {
            MtConnectSnapshotConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectSnapshotConfigurationInfo();
          }
          MtConnectSnapshotConfigurationInfo.MergeFrom(other.MtConnectSnapshotConfigurationInfo);
          break;
        case ValueOneofCase.MtConnectSubscriptionSnapshotConfigurationInfo:
          if (MtConnectSubscriptionSnapshotConfigurationInfo == null) {
            MtConnectSubscriptionSnapshotConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectSubscriptionSnapshotConfigurationInfo();
          }
          MtConnectSubscriptionSnapshotConfigurationInfo.MergeFrom(other.MtConnectSubscriptionSnapshotConfigurationInfo);
          break;
        case ValueOneofCase.OkumaSnapshotConfigurationInfo:
          if (OkumaSnapshotConfigurationInfo == null) {
            OkumaSnapshotConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaSnapshotConfigurationInfo();
          }
          OkumaSnapshotConfigurationInfo.MergeFrom(other.OkumaSnapshotConfigurationInfo);
          break;
        case ValueOneofCase.OkumaSubscriptionSnapshotConfigurationInfo:
          if (OkumaSubscriptionSnapshotConfigurationInfo == null) {
            OkumaSubscriptionSnapshotConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaSubscriptionSnapshotConfigurationInfo();
          }
          OkumaSubscriptionSnapshotConfigurationInfo.MergeFrom(other.OkumaSubscriptionSnapshotConfigurationInfo);
          break;
        case ValueOneofCase.SiemensAdvancedRequestSnapshotConfigurationInfo:
          if (SiemensAdvancedRequestSnapshotConfigurationInfo == null) {
            SiemensAdvancedRequestSnapshotConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedRequestSnapshotConfigurationInfo();
          }
          SiemensAdvancedRequestSnapshotConfigurationInfo.MergeFrom(other.SiemensAdvancedRequestSnapshotConfigurationInfo);
          break;
        case ValueOneofCase.SiemensAdvancedSubscriptionSnapshotConfigurationInfo:
          if (SiemensAdvancedSubscriptionSnapshotConfigurationInfo == null) {
            SiemensAdvancedSubscriptionSnapshotConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedSubscriptionSnapshotConfigurationInfo();
          }
          SiemensAdvancedSubscriptionSnapshotConfigurationInfo.MergeFrom(other.SiemensAdvancedSubscriptionSnapshotConfigurationInfo);
          break;
        case ValueOneofCase.SiemensOperateSnapshotConfigurationInfo:
          if (SiemensOperateSnapshotConfigurationInfo == null) {
            SiemensOperateSnapshotConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensOperateSnapshotConfigurationInfo();
          }
          SiemensOperateSnapshotConfigurationInfo.MergeFrom(other.SiemensOperateSnapshotConfigurationInfo);
          break;
        case ValueOneofCase.SiemensParameterSnapshotConfigurationInfo:
          if (SiemensParameterSnapshotConfigurationInfo == null) {
            SiemensParameterSnapshotConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensParameterSnapshotConfigurationInfo();
          }
          SiemensParameterSnapshotConfigurationInfo.MergeFrom(other.SiemensParameterSnapshotConfigurationInfo);
          break;
        // Last case. A case added to the enum needs a branch here, or merging a message holding it
        // would leave this one unchanged.
        case ValueOneofCase.VirtualSnapshotConfigurationInfo:
          if (VirtualSnapshotConfigurationInfo == null) {
            VirtualSnapshotConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VirtualSnapshotConfigurationInfo();
          }
          VirtualSnapshotConfigurationInfo.MergeFrom(other.VirtualSnapshotConfigurationInfo);
          break;
      }
      // Unknown fields from both messages are combined; the call returns the resulting set, which
      // may be null when neither message has any.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Public parse entry point. The stream calls back into InternalMergeFrom. Data already present
    /// is merged with, not replaced by, what is read.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      // Holds the full decoded tag, field number and wire type together, such as 130 for field 16,
      // which is why the case labels are tag values rather than field numbers.
      uint tag;
      // ReadTag returns 0 when the input or the current length-limited region is used up, which
      // ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          // Any tag without a matching label, such as a missing field number or a known field sent
          // with a different wire type, is stored as an unknown field instead of failing.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Tag 10 is field 1, length-delimited.
          case 10: {
            // A fresh instance is built instead of reading into the held one, so a sub-message
            // object that callers may still hold is not changed by parsing.
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo();
            // If the same case is already active, its content is copied in first, so repeated
            // occurrences of one field on the wire merge as protobuf requires. A value held under
            // another case is not copied and is dropped when the property is set below.
            if (valueCase_ == ValueOneofCase.SnapshotConfigurationBaseInfo) {
              subBuilder.MergeFrom(SnapshotConfigurationBaseInfo);
            }
            // Reads the length prefix and then parses exactly that many bytes into the
            // sub-message.
            input.ReadMessage(subBuilder);
            // Setting through the property switches valueCase_ to this case. If several different
            // cases appear in the input, the one read last wins.
            SnapshotConfigurationBaseInfo = subBuilder;
            break;
          }
          case 18: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaSnapshotConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaSnapshotConfigurationInfo();
            if (valueCase_ == ValueOneofCase.OpcUaSnapshotConfigurationInfo) {
              subBuilder.MergeFrom(OpcUaSnapshotConfigurationInfo);
            }
            input.ReadMessage(subBuilder);
            OpcUaSnapshotConfigurationInfo = subBuilder;
            break;
          }
          case 34: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DornierSnapshotConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DornierSnapshotConfigurationInfo();
            if (valueCase_ == ValueOneofCase.DornierSnapshotConfigurationInfo) {
              subBuilder.MergeFrom(DornierSnapshotConfigurationInfo);
            }
            input.ReadMessage(subBuilder);
            DornierSnapshotConfigurationInfo = subBuilder;
            break;
          }
          case 42: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.FanucSnapshotConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.FanucSnapshotConfigurationInfo();
            if (valueCase_ == ValueOneofCase.FanucSnapshotConfigurationInfo) {
              subBuilder.MergeFrom(FanucSnapshotConfigurationInfo);
            }
            input.ReadMessage(subBuilder);
            FanucSnapshotConfigurationInfo = subBuilder;
            break;
          }
          case 50: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetSnapshotConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetSnapshotConfigurationInfo();
            if (valueCase_ == ValueOneofCase.HaasMnetSnapshotConfigurationInfo) {
              subBuilder.MergeFrom(HaasMnetSnapshotConfigurationInfo);
            }
            input.ReadMessage(subBuilder);
            HaasMnetSnapshotConfigurationInfo = subBuilder;
            break;
          }
          case 58: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationSnapshotConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationSnapshotConfigurationInfo();
            if (valueCase_ == ValueOneofCase.HaasNextGenerationSnapshotConfigurationInfo) {
              subBuilder.MergeFrom(HaasNextGenerationSnapshotConfigurationInfo);
            }
            input.ReadMessage(subBuilder);
            HaasNextGenerationSnapshotConfigurationInfo = subBuilder;
            break;
          }
          case 66: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialSnapshotConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialSnapshotConfigurationInfo();
            if (valueCase_ == ValueOneofCase.HaasSerialSnapshotConfigurationInfo) {
              subBuilder.MergeFrom(HaasSerialSnapshotConfigurationInfo);
            }
            input.ReadMessage(subBuilder);
            HaasSerialSnapshotConfigurationInfo = subBuilder;
            break;
          }
          case 98: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmSnapshotConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmSnapshotConfigurationInfo();
            if (valueCase_ == ValueOneofCase.IfmSnapshotConfigurationInfo) {
              subBuilder.MergeFrom(IfmSnapshotConfigurationInfo);
            }
            input.ReadMessage(subBuilder);
            IfmSnapshotConfigurationInfo = subBuilder;
            break;
          }
          case 114: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieSnapshotConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieSnapshotConfigurationInfo();
            if (valueCase_ == ValueOneofCase.MayerAndCieSnapshotConfigurationInfo) {
              subBuilder.MergeFrom(MayerAndCieSnapshotConfigurationInfo);
            }
            input.ReadMessage(subBuilder);
            MayerAndCieSnapshotConfigurationInfo = subBuilder;
            break;
          }
          case 122: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakSnapshotConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakSnapshotConfigurationInfo();
            if (valueCase_ == ValueOneofCase.MazakSnapshotConfigurationInfo) {
              subBuilder.MergeFrom(MazakSnapshotConfigurationInfo);
            }
            input.ReadMessage(subBuilder);
            MazakSnapshotConfigurationInfo = subBuilder;
            break;
          }
          // Tag 130 is field 16. On the wire it was the two bytes 130 and 1, which ReadTag has
          // already decoded as one varint back to 130.
          case 130: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MitsubishiSnapshotConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MitsubishiSnapshotConfigurationInfo();
            if (valueCase_ == ValueOneofCase.MitsubishiSnapshotConfigurationInfo) {
              subBuilder.MergeFrom(MitsubishiSnapshotConfigurationInfo);
            }
            input.ReadMessage(subBuilder);
            MitsubishiSnapshotConfigurationInfo = subBuilder;
            break;
          }
          case 138: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectSnapshotConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectSnapshotConfigurationInfo();
            if (valueCase_ == ValueOneofCase.MtConnectSnapshotConfigurationInfo) {
              subBuilder.MergeFrom(MtConnectSnapshotConfigurationInfo);
            }
            input.ReadMessage(subBuilder);
            MtConnectSnapshotConfigurationInfo = subBuilder;
            break;
          }
          case 146: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectSubscriptionSnapshotConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectSubscriptionSnapshotConfigurationInfo();
            if (valueCase_ == ValueOneofCase.MtConnectSubscriptionSnapshotConfigurationInfo) {
              subBuilder.MergeFrom(MtConnectSubscriptionSnapshotConfigurationInfo);
            }
            input.ReadMessage(subBuilder);
            MtConnectSubscriptionSnapshotConfigurationInfo = subBuilder;
            break;
          }
          case 154: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaSnapshotConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaSnapshotConfigurationInfo();
            if (valueCase_ == ValueOneofCase.OkumaSnapshotConfigurationInfo) {
              subBuilder.MergeFrom(OkumaSnapshotConfigurationInfo);
            }
            input.ReadMessage(subBuilder);
            OkumaSnapshotConfigurationInfo = subBuilder;
            break;
          }
          case 162: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaSubscriptionSnapshotConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaSubscriptionSnapshotConfigurationInfo();
            if (valueCase_ == ValueOneofCase.OkumaSubscriptionSnapshotConfigurationInfo) {
              subBuilder.MergeFrom(OkumaSubscriptionSnapshotConfigurationInfo);
            }
            input.ReadMessage(subBuilder);
            OkumaSubscriptionSnapshotConfigurationInfo = subBuilder;
            break;
          }
          // Tag 186 is field 23, the first case after the gap at 21 and 22. Those two numbers fall
          // to the default branch.
          case 186: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedRequestSnapshotConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedRequestSnapshotConfigurationInfo();
            if (valueCase_ == ValueOneofCase.SiemensAdvancedRequestSnapshotConfigurationInfo) {
              subBuilder.MergeFrom(SiemensAdvancedRequestSnapshotConfigurationInfo);
            }
            input.ReadMessage(subBuilder);
            SiemensAdvancedRequestSnapshotConfigurationInfo = subBuilder;
            break;
          }
          case 194: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedSubscriptionSnapshotConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedSubscriptionSnapshotConfigurationInfo();
            if (valueCase_ == ValueOneofCase.SiemensAdvancedSubscriptionSnapshotConfigurationInfo) {
              subBuilder.MergeFrom(SiemensAdvancedSubscriptionSnapshotConfigurationInfo);
            }
            input.ReadMessage(subBuilder);
            SiemensAdvancedSubscriptionSnapshotConfigurationInfo = subBuilder;
            break;
          }
          case 202: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensOperateSnapshotConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensOperateSnapshotConfigurationInfo();
            if (valueCase_ == ValueOneofCase.SiemensOperateSnapshotConfigurationInfo) {
              subBuilder.MergeFrom(SiemensOperateSnapshotConfigurationInfo);
            }
            input.ReadMessage(subBuilder);
            SiemensOperateSnapshotConfigurationInfo = subBuilder;
            break;
          }
          case 210: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensParameterSnapshotConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensParameterSnapshotConfigurationInfo();
            if (valueCase_ == ValueOneofCase.SiemensParameterSnapshotConfigurationInfo) {
              subBuilder.MergeFrom(SiemensParameterSnapshotConfigurationInfo);
            }
            input.ReadMessage(subBuilder);
            SiemensParameterSnapshotConfigurationInfo = subBuilder;
            break;
          }
          // Tag 218 is field 27, the last case. A case added later needs a label with its tag
          // here, matching InternalWriteTo, or its data would be read back as unknown fields.
          case 218: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VirtualSnapshotConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VirtualSnapshotConfigurationInfo();
            if (valueCase_ == ValueOneofCase.VirtualSnapshotConfigurationInfo) {
              subBuilder.MergeFrom(VirtualSnapshotConfigurationInfo);
            }
            input.ReadMessage(subBuilder);
            // Assigning last keeps valueCase_ and value_ consistent even when this field follows a
            // different case earlier in the same input.
            VirtualSnapshotConfigurationInfo = subBuilder;
            break;
          }
        }
      }
    }

  }

}

#endregion
