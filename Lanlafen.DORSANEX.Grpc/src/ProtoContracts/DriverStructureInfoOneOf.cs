/*
 * Holds one driver-structure description, chosen from fifteen alternatives in a single protobuf
 * oneof, and reads, writes, copies, compares and merges it in the Google.Protobuf wire format. The
 * shared state is one object field plus one case enum, and the methods below read the case before
 * they touch the value. Writing runs from WriteTo into InternalWriteTo, and CalculateSize has to
 * count the same bytes. Reading runs from MergeFrom(CodedInputStream), or from the shared Parser,
 * into InternalMergeFrom, which stores each alternative through its property setter. Fields the
 * reader has no case for are kept in an unknown-field set and written back out after the known
 * field.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Lanlafen.DORSANEX.Grpc.ProtoContracts {

  #region Messages
  /// <summary>
  /// Works as a tagged union: valueCase_ names which of the fifteen alternatives is present and
  /// value_ holds it, or the case is None and the value is null. The DebuggerDisplay attribute
  /// makes the debugger show the ToString JSON text without quotes.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class DriverStructureInfoOneOf : pb::IMessage<DriverStructureInfoOneOf>
      , pb::IBufferMessage
  {
    /// <summary>
    /// A single parser serves every caller. Its factory lambda builds a new empty instance for each
    /// parse, so two parsed messages never share value_, valueCase_ or _unknownFields.
    /// </summary>
    private static readonly pb::MessageParser<DriverStructureInfoOneOf> _parser = new pb::MessageParser<DriverStructureInfoOneOf>(() => new DriverStructureInfoOneOf());
    /// <summary>
    /// Starts null. It gets a value only when InternalMergeFrom meets a tag it has no case for, or
    /// when MergeFrom copies in another message's unknown fields. Keeping them means a message that
    /// passes through here is written back with those fields intact, and WriteTo, CalculateSize,
    /// Equals and GetHashCode all take it into account.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Static entry point for parsing; every call returns the same parser instance.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DriverStructureInfoOneOf> Parser { get { return _parser; } }

    /// <summary>
    /// Looks up the message type by a fixed position in the ContractsReflection file descriptor's
    /// message list, so this index and the order of types in that descriptor must agree. JSON
    /// formatting in ToString goes through this descriptor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[216]; }
    }

    /// <summary>
    /// Satisfies IMessage by returning the same static descriptor, so code that holds only an
    /// IMessage reference reaches the same reflection data.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Leaves valueCase_ at None and both value_ and _unknownFields at null, so a new instance has
    /// a CalculateSize of 0 and writes zero bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DriverStructureInfoOneOf() {
    }

    /// <summary>
    /// Makes a deep copy: the switch clones only the sub-message of the active case, so the copy
    /// and the source can change independently. A source whose case is None matches no branch and
    /// gives an empty copy. A null argument throws when other.ValueCase is read.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DriverStructureInfoOneOf(DriverStructureInfoOneOf other) : this() {
      // Each branch assigns through the typed setter, which sets value_ and valueCase_ together,
      // so the copy's case always matches the object it holds.
      switch (other.ValueCase) {
        case ValueOneofCase.DriverStructureInfo:
          DriverStructureInfo = other.DriverStructureInfo.Clone();
          break;
        case ValueOneofCase.DornierDriverStructureInfo:
          DornierDriverStructureInfo = other.DornierDriverStructureInfo.Clone();
          break;
        case ValueOneofCase.FanucDriverStructureInfo:
          FanucDriverStructureInfo = other.FanucDriverStructureInfo.Clone();
          break;
        case ValueOneofCase.HaasMnetDriverStructureInfo:
          HaasMnetDriverStructureInfo = other.HaasMnetDriverStructureInfo.Clone();
          break;
        case ValueOneofCase.HaasNextGenerationDriverStructureInfo:
          HaasNextGenerationDriverStructureInfo = other.HaasNextGenerationDriverStructureInfo.Clone();
          break;
        case ValueOneofCase.HaasSerialDriverStructureInfo:
          HaasSerialDriverStructureInfo = other.HaasSerialDriverStructureInfo.Clone();
          break;
        case ValueOneofCase.IfmDriverStructureInfo:
          IfmDriverStructureInfo = other.IfmDriverStructureInfo.Clone();
          break;
        case ValueOneofCase.MayerAndCieDriverStructureInfo:
          MayerAndCieDriverStructureInfo = other.MayerAndCieDriverStructureInfo.Clone();
          break;
        case ValueOneofCase.MazakDriverStructureInfo:
          MazakDriverStructureInfo = other.MazakDriverStructureInfo.Clone();
          break;
        case ValueOneofCase.MitsubishiDriverStructureInfo:
          MitsubishiDriverStructureInfo = other.MitsubishiDriverStructureInfo.Clone();
          break;
        case ValueOneofCase.MtConnectDriverStructureInfo:
          MtConnectDriverStructureInfo = other.MtConnectDriverStructureInfo.Clone();
          break;
        case ValueOneofCase.OkumaDriverStructureInfo:
          OkumaDriverStructureInfo = other.OkumaDriverStructureInfo.Clone();
          break;
        case ValueOneofCase.OpcUaDriverStructureInfo:
          OpcUaDriverStructureInfo = other.OpcUaDriverStructureInfo.Clone();
          break;
        case ValueOneofCase.SiemensDriverStructureInfo:
          SiemensDriverStructureInfo = other.SiemensDriverStructureInfo.Clone();
          break;
        case ValueOneofCase.VseDriverStructureInfo:
          VseDriverStructureInfo = other.VseDriverStructureInfo.Clone();
          break;
      }

      // Takes a cloned unknown-field set instead of the source's reference, so merging into the
      // copy's unknown fields later leaves the source's set as it was.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Returns a deep copy through the copy constructor, which decides what is cloned.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DriverStructureInfoOneOf Clone() {
      return new DriverStructureInfoOneOf(this);
    }

    /// <summary>Field number for the "DriverStructureInfo" field.</summary>
    public const int DriverStructureInfoFieldNumber = 1;
    /// <summary>
    /// Case for field 1. The getter returns the stored object only while valueCase_ names this
    /// case, so reading it after another case was set gives null rather than an object of the wrong
    /// type. The setter stores the value and switches the case to this one, dropping whatever was
    /// active. Assigning null clears the whole oneof, even when a different case was active.
    /// Example: with field 4 set, assigning null here leaves ValueCase at None and field 4's getter
    /// returning null.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo DriverStructureInfo {
      // With field 3 active, value_ is non-null but this getter still returns null, because the
      // case check comes before the cast.
      get { return valueCase_ == ValueOneofCase.DriverStructureInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.DriverStructureInfo;
      }
    }

    /// <summary>Field number for the "DornierDriverStructureInfo" field.</summary>
    public const int DornierDriverStructureInfoFieldNumber = 3;
    /// <summary>
    /// Case for field 3. As with every alternative, assigning a non-null value here while field 1
    /// holds a value overwrites value_, so this object no longer reaches the earlier sub-message.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DornierDriverStructureInfo DornierDriverStructureInfo {
      get { return valueCase_ == ValueOneofCase.DornierDriverStructureInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DornierDriverStructureInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.DornierDriverStructureInfo;
      }
    }

    /// <summary>Field number for the "FanucDriverStructureInfo" field.</summary>
    public const int FanucDriverStructureInfoFieldNumber = 4;
    /// <summary>
    /// Case for field 4. The cast in the getter cannot fail: value_ is written only by the setters
    /// and ClearValue, and this setter records this case exactly when it stores an object of this
    /// type.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.FanucDriverStructureInfo FanucDriverStructureInfo {
      get { return valueCase_ == ValueOneofCase.FanucDriverStructureInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.FanucDriverStructureInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.FanucDriverStructureInfo;
      }
    }

    /// <summary>Field number for the "HaasMnetDriverStructureInfo" field.</summary>
    public const int HaasMnetDriverStructureInfoFieldNumber = 5;
    /// <summary>
    /// Case for field 5. MergeFrom treats a null result from this getter as "some other case, or
    /// none, is active" and creates a fresh sub-message before merging.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetDriverStructureInfo HaasMnetDriverStructureInfo {
      get { return valueCase_ == ValueOneofCase.HaasMnetDriverStructureInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetDriverStructureInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.HaasMnetDriverStructureInfo;
      }
    }

    /// <summary>Field number for the "HaasNextGenerationDriverStructureInfo" field.</summary>
    public const int HaasNextGenerationDriverStructureInfoFieldNumber = 6;
    /// <summary>
    /// Case for field 6. It is written with tag 50, which is the field number shifted left three
    /// bits plus wire type 2 for length-delimited data: 6 × 8 + 2 = 50.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationDriverStructureInfo HaasNextGenerationDriverStructureInfo {
      get { return valueCase_ == ValueOneofCase.HaasNextGenerationDriverStructureInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationDriverStructureInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.HaasNextGenerationDriverStructureInfo;
      }
    }

    /// <summary>Field number for the "HaasSerialDriverStructureInfo" field.</summary>
    public const int HaasSerialDriverStructureInfoFieldNumber = 7;
    /// <summary>
    /// Case for field 7, written with tag 58 (7 × 8 + 2).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialDriverStructureInfo HaasSerialDriverStructureInfo {
      get { return valueCase_ == ValueOneofCase.HaasSerialDriverStructureInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialDriverStructureInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.HaasSerialDriverStructureInfo;
      }
    }

    /// <summary>Field number for the "IfmDriverStructureInfo" field.</summary>
    public const int IfmDriverStructureInfoFieldNumber = 10;
    /// <summary>
    /// Case for field 10. Field numbers skip 8 and 9, so a length-delimited field 8 (tag 66) or 9
    /// (tag 74) in the input has no case and ends up in the unknown fields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmDriverStructureInfo IfmDriverStructureInfo {
      get { return valueCase_ == ValueOneofCase.IfmDriverStructureInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmDriverStructureInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.IfmDriverStructureInfo;
      }
    }

    /// <summary>Field number for the "MayerAndCieDriverStructureInfo" field.</summary>
    public const int MayerAndCieDriverStructureInfoFieldNumber = 12;
    /// <summary>
    /// Case for field 12. Number 11 has no case, so its tag 90 falls to the unknown fields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieDriverStructureInfo MayerAndCieDriverStructureInfo {
      get { return valueCase_ == ValueOneofCase.MayerAndCieDriverStructureInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieDriverStructureInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.MayerAndCieDriverStructureInfo;
      }
    }

    /// <summary>Field number for the "MazakDriverStructureInfo" field.</summary>
    public const int MazakDriverStructureInfoFieldNumber = 13;
    /// <summary>
    /// Case for field 13, written with tag 106 (13 × 8 + 2).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakDriverStructureInfo MazakDriverStructureInfo {
      get { return valueCase_ == ValueOneofCase.MazakDriverStructureInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakDriverStructureInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.MazakDriverStructureInfo;
      }
    }

    /// <summary>Field number for the "MitsubishiDriverStructureInfo" field.</summary>
    public const int MitsubishiDriverStructureInfoFieldNumber = 14;
    /// <summary>
    /// Case for field 14, written with tag 114 (14 × 8 + 2).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MitsubishiDriverStructureInfo MitsubishiDriverStructureInfo {
      get { return valueCase_ == ValueOneofCase.MitsubishiDriverStructureInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MitsubishiDriverStructureInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.MitsubishiDriverStructureInfo;
      }
    }

    /// <summary>Field number for the "MtConnectDriverStructureInfo" field.</summary>
    public const int MtConnectDriverStructureInfoFieldNumber = 15;
    /// <summary>
    /// Case for field 15, the highest field number whose tag (122) still fits in one varint byte.
    /// CalculateSize therefore counts one tag byte for this case and every lower one.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectDriverStructureInfo MtConnectDriverStructureInfo {
      get { return valueCase_ == ValueOneofCase.MtConnectDriverStructureInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectDriverStructureInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.MtConnectDriverStructureInfo;
      }
    }

    /// <summary>Field number for the "OkumaDriverStructureInfo" field.</summary>
    public const int OkumaDriverStructureInfoFieldNumber = 16;
    /// <summary>
    /// Case for field 16. Its tag, 130, is above 127 and so takes two varint bytes, 130 and 1.
    /// CalculateSize counts two tag bytes for this case and the three after it.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaDriverStructureInfo OkumaDriverStructureInfo {
      get { return valueCase_ == ValueOneofCase.OkumaDriverStructureInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaDriverStructureInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.OkumaDriverStructureInfo;
      }
    }

    /// <summary>Field number for the "OpcUaDriverStructureInfo" field.</summary>
    public const int OpcUaDriverStructureInfoFieldNumber = 18;
    /// <summary>
    /// Case for field 18. Number 17 has no case. Tag 146 (18 × 8 + 2) is written as the bytes 146
    /// and 1.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDriverStructureInfo OpcUaDriverStructureInfo {
      get { return valueCase_ == ValueOneofCase.OpcUaDriverStructureInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDriverStructureInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.OpcUaDriverStructureInfo;
      }
    }

    /// <summary>Field number for the "SiemensDriverStructureInfo" field.</summary>
    public const int SiemensDriverStructureInfoFieldNumber = 19;
    /// <summary>
    /// Case for field 19, tag 154 (19 × 8 + 2), written as two bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensDriverStructureInfo SiemensDriverStructureInfo {
      get { return valueCase_ == ValueOneofCase.SiemensDriverStructureInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensDriverStructureInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.SiemensDriverStructureInfo;
      }
    }

    /// <summary>Field number for the "VseDriverStructureInfo" field.</summary>
    public const int VseDriverStructureInfoFieldNumber = 20;
    /// <summary>
    /// Case for field 20, the highest number in the oneof, with tag 162 (20 × 8 + 2) written as the
    /// bytes 162 and 1.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VseDriverStructureInfo VseDriverStructureInfo {
      get { return valueCase_ == ValueOneofCase.VseDriverStructureInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VseDriverStructureInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.VseDriverStructureInfo;
      }
    }

    /// <summary>
    /// Holds the active alternative as a plain object. Only the setters and ClearValue write it, so
    /// its runtime type always matches valueCase_, and it is null whenever the case is None.
    /// </summary>
    private object value_;
    /// <summary>Enum of possible cases for the "value" oneof.</summary>
    public enum ValueOneofCase {
      /// <summary>
      /// Each member's number equals its field number, so (int) ValueCase gives the field number;
      /// for example, 3 means field 3. The numbers 2, 8, 9, 11 and 17 have no member. None (0)
      /// means nothing is set.
      /// </summary>
      None = 0,
      DriverStructureInfo = 1,
      DornierDriverStructureInfo = 3,
      FanucDriverStructureInfo = 4,
      HaasMnetDriverStructureInfo = 5,
      HaasNextGenerationDriverStructureInfo = 6,
      HaasSerialDriverStructureInfo = 7,
      IfmDriverStructureInfo = 10,
      MayerAndCieDriverStructureInfo = 12,
      MazakDriverStructureInfo = 13,
      MitsubishiDriverStructureInfo = 14,
      MtConnectDriverStructureInfo = 15,
      OkumaDriverStructureInfo = 16,
      OpcUaDriverStructureInfo = 18,
      SiemensDriverStructureInfo = 19,
      VseDriverStructureInfo = 20,
    }

    /// <summary>
    /// The discriminator. It starts at None, only the setters and ClearValue change it, and the
    /// copy, compare, hash, write, size and merge code branches on it.
    /// </summary>
    private ValueOneofCase valueCase_ = ValueOneofCase.None;
    /// <summary>
    /// Read-only view of the discriminator; callers change it only by assigning an alternative or
    /// calling ClearValue.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ValueOneofCase ValueCase {
      get { return valueCase_; }
    }

    /// <summary>
    /// Resets only the oneof. _unknownFields is kept, so a cleared message can still have a
    /// non-zero CalculateSize and write bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearValue() {
      valueCase_ = ValueOneofCase.None;
      value_ = null;
    }

    /// <summary>
    /// The as cast turns an object of any other type into null, which the typed overload reports as
    /// not equal.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as DriverStructureInfoOneOf);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DriverStructureInfoOneOf other) {
      // An instance is never equal to null.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // The same reference returns early, before any sub-message is compared.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares through the typed getters, which return null for every case that is not active,
      // so inactive alternatives compare null with null and only the active one is compared by its
      // own Equals. Example: this with field 3 set and other with field 4 set fail on this line's
      // field-3 check, because other's getter gives null.
      if (!object.Equals(DriverStructureInfo, other.DriverStructureInfo)) return false;
      if (!object.Equals(DornierDriverStructureInfo, other.DornierDriverStructureInfo)) return false;
      if (!object.Equals(FanucDriverStructureInfo, other.FanucDriverStructureInfo)) return false;
      if (!object.Equals(HaasMnetDriverStructureInfo, other.HaasMnetDriverStructureInfo)) return false;
      if (!object.Equals(HaasNextGenerationDriverStructureInfo, other.HaasNextGenerationDriverStructureInfo)) return false;
      if (!object.Equals(HaasSerialDriverStructureInfo, other.HaasSerialDriverStructureInfo)) return false;
      if (!object.Equals(IfmDriverStructureInfo, other.IfmDriverStructureInfo)) return false;
      if (!object.Equals(MayerAndCieDriverStructureInfo, other.MayerAndCieDriverStructureInfo)) return false;
      if (!object.Equals(MazakDriverStructureInfo, other.MazakDriverStructureInfo)) return false;
      if (!object.Equals(MitsubishiDriverStructureInfo, other.MitsubishiDriverStructureInfo)) return false;
      if (!object.Equals(MtConnectDriverStructureInfo, other.MtConnectDriverStructureInfo)) return false;
      if (!object.Equals(OkumaDriverStructureInfo, other.OkumaDriverStructureInfo)) return false;
      if (!object.Equals(OpcUaDriverStructureInfo, other.OpcUaDriverStructureInfo)) return false;
      if (!object.Equals(SiemensDriverStructureInfo, other.SiemensDriverStructureInfo)) return false;
      if (!object.Equals(VseDriverStructureInfo, other.VseDriverStructureInfo)) return false;
      // The case must match as well; two empty messages pass every getter check with None on both
      // sides and reach this line.
      if (ValueCase != other.ValueCase) return false;
      // The static object.Equals counts two null unknown-field sets as equal and a null set
      // against a non-null one as unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Uses only what Equals compares: the active case, its sub-message and the unknown fields.
    /// Messages that Equals reports as equal therefore get the same hash.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1, then XORs in at most one sub-message hash, because only the branch for the
      // active case can run.
      int hash = 1;
      if (valueCase_ == ValueOneofCase.DriverStructureInfo) hash ^= DriverStructureInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.DornierDriverStructureInfo) hash ^= DornierDriverStructureInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.FanucDriverStructureInfo) hash ^= FanucDriverStructureInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.HaasMnetDriverStructureInfo) hash ^= HaasMnetDriverStructureInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.HaasNextGenerationDriverStructureInfo) hash ^= HaasNextGenerationDriverStructureInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.HaasSerialDriverStructureInfo) hash ^= HaasSerialDriverStructureInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.IfmDriverStructureInfo) hash ^= IfmDriverStructureInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.MayerAndCieDriverStructureInfo) hash ^= MayerAndCieDriverStructureInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.MazakDriverStructureInfo) hash ^= MazakDriverStructureInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.MitsubishiDriverStructureInfo) hash ^= MitsubishiDriverStructureInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.MtConnectDriverStructureInfo) hash ^= MtConnectDriverStructureInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.OkumaDriverStructureInfo) hash ^= OkumaDriverStructureInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.OpcUaDriverStructureInfo) hash ^= OpcUaDriverStructureInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.SiemensDriverStructureInfo) hash ^= SiemensDriverStructureInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.VseDriverStructureInfo) hash ^= VseDriverStructureInfo.GetHashCode();
      // Mixes in the case number. An empty message with no unknown fields hashes to 1 ^ 0 = 1, and
      // one with field 4 set hashes to 1 ^ h ^ 4, where h is the sub-message's hash.
      hash ^= (int) valueCase_;
      // Skipped while no unknown field has been read, so such messages hash the same as before any
      // parse.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    /// <summary>
    /// Produces diagnostic JSON through the library's JsonFormatter. The class's debugger display
    /// shows this text.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Hands the stream to the library, which reaches InternalWriteTo below through IBufferMessage.
    /// When this message is nested, its length prefix comes from CalculateSize, so the two methods
    /// must count the same bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes at most one known field, the active case, as a raw tag followed by the
    /// length-prefixed sub-message, then any unknown fields. With the case at None and no unknown
    /// fields, nothing is written.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (valueCase_ == ValueOneofCase.DriverStructureInfo) {
        // Tag 10 is field 1 with wire type 2 for length-delimited data: 1 × 8 + 2 = 10.
        output.WriteRawTag(10);
        output.WriteMessage(DriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.DornierDriverStructureInfo) {
        output.WriteRawTag(26);
        output.WriteMessage(DornierDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.FanucDriverStructureInfo) {
        output.WriteRawTag(34);
        output.WriteMessage(FanucDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.HaasMnetDriverStructureInfo) {
        output.WriteRawTag(42);
        output.WriteMessage(HaasMnetDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.HaasNextGenerationDriverStructureInfo) {
        output.WriteRawTag(50);
        output.WriteMessage(HaasNextGenerationDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.HaasSerialDriverStructureInfo) {
        output.WriteRawTag(58);
        output.WriteMessage(HaasSerialDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.IfmDriverStructureInfo) {
        output.WriteRawTag(82);
        output.WriteMessage(IfmDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.MayerAndCieDriverStructureInfo) {
        output.WriteRawTag(98);
        output.WriteMessage(MayerAndCieDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.MazakDriverStructureInfo) {
        output.WriteRawTag(106);
        output.WriteMessage(MazakDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.MitsubishiDriverStructureInfo) {
        output.WriteRawTag(114);
        output.WriteMessage(MitsubishiDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.MtConnectDriverStructureInfo) {
        output.WriteRawTag(122);
        output.WriteMessage(MtConnectDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.OkumaDriverStructureInfo) {
        // Field 16 needs a two-byte varint tag. 16 × 8 + 2 = 130; its low seven bits (2) are
        // written with the continuation bit set, giving 130, followed by 130 >> 7 = 1.
        output.WriteRawTag(130, 1);
        output.WriteMessage(OkumaDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.OpcUaDriverStructureInfo) {
        output.WriteRawTag(146, 1);
        output.WriteMessage(OpcUaDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.SiemensDriverStructureInfo) {
        output.WriteRawTag(154, 1);
        output.WriteMessage(SiemensDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.VseDriverStructureInfo) {
        output.WriteRawTag(162, 1);
        output.WriteMessage(VseDriverStructureInfo);
      }
      // Unknown fields are written last, after the known case.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Has to match InternalWriteTo byte for byte, because this count becomes the length prefix
    /// when the message is nested inside another.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Stays 0 for an empty message, matching the zero bytes InternalWriteTo writes in that case.
      int size = 0;
      if (valueCase_ == ValueOneofCase.DriverStructureInfo) {
        // 1 is the one-byte tag, and ComputeMessageSize adds the length-prefix varint plus the
        // sub-message's own size. Example: an active field 1 whose sub-message is 5 bytes gives 1
        // + 1 + 5 = 7.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.DornierDriverStructureInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DornierDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.FanucDriverStructureInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(FanucDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.HaasMnetDriverStructureInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(HaasMnetDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.HaasNextGenerationDriverStructureInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(HaasNextGenerationDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.HaasSerialDriverStructureInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(HaasSerialDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.IfmDriverStructureInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(IfmDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.MayerAndCieDriverStructureInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(MayerAndCieDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.MazakDriverStructureInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(MazakDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.MitsubishiDriverStructureInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(MitsubishiDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.MtConnectDriverStructureInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(MtConnectDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.OkumaDriverStructureInfo) {
        // Counts 2 because tags from 130 upward need two varint bytes, as the matching
        // WriteRawTag(130, 1) shows.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(OkumaDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.OpcUaDriverStructureInfo) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(OpcUaDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.SiemensDriverStructureInfo) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SiemensDriverStructureInfo);
      }
      if (valueCase_ == ValueOneofCase.VseDriverStructureInfo) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(VseDriverStructureInfo);
      }
      // Adds the bytes of the kept unknown fields, which InternalWriteTo writes last.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Merges another message into this one. If both hold the same case, the other's sub-message is
    /// merged into the existing one. If other holds a different case, the getter here returns null,
    /// so a new empty sub-message is created, the setter switches the case and drops the old value,
    /// and then the other's contents are merged in. If other's case is None, only the unknown
    /// fields can change.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DriverStructureInfoOneOf other) {
      // A null argument does nothing instead of throwing.
      if (other == null) {
        return;
      }
      switch (other.ValueCase) {
        case ValueOneofCase.DriverStructureInfo:
          // Null here means this case is not active. Creating the empty instance through the
          // setter is what switches valueCase_ before the merge below.
          if (DriverStructureInfo == null) {
            DriverStructureInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo();
          }
          DriverStructureInfo.MergeFrom(other.DriverStructureInfo);
          break;
        case ValueOneofCase.DornierDriverStructureInfo:
          if (DornierDriverStructureInfo == null) {
            DornierDriverStructureInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DornierDriverStructureInfo();
          }
          DornierDriverStructureInfo.MergeFrom(other.DornierDriverStructureInfo);
          break;
        case ValueOneofCase.FanucDriverStructureInfo:
          if (FanucDriverStructureInfo == null) {
            FanucDriverStructureInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.FanucDriverStructureInfo();
          }
          FanucDriverStructureInfo.MergeFrom(other.FanucDriverStructureInfo);
          break;
        case ValueOneofCase.HaasMnetDriverStructureInfo:
          if (HaasMnetDriverStructureInfo == null) {
            HaasMnetDriverStructureInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetDriverStructureInfo();
          }
          HaasMnetDriverStructureInfo.MergeFrom(other.HaasMnetDriverStructureInfo);
          break;
        case ValueOneofCase.HaasNextGenerationDriverStructureInfo:
          if (HaasNextGenerationDriverStructureInfo == null) {
            HaasNextGenerationDriverStructureInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationDriverStructureInfo();
          }
          HaasNextGenerationDriverStructureInfo.MergeFrom(other.HaasNextGenerationDriverStructureInfo);
          break;
        case ValueOneofCase.HaasSerialDriverStructureInfo:
          if (HaasSerialDriverStructureInfo == null) {
            HaasSerialDriverStructureInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialDriverStructureInfo();
          }
          HaasSerialDriverStructureInfo.MergeFrom(other.HaasSerialDriverStructureInfo);
          break;
        case ValueOneofCase.IfmDriverStructureInfo:
          if (IfmDriverStructureInfo == null) {
            IfmDriverStructureInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmDriverStructureInfo();
          }
          IfmDriverStructureInfo.MergeFrom(other.IfmDriverStructureInfo);
          break;
        case ValueOneofCase.MayerAndCieDriverStructureInfo:
          if (MayerAndCieDriverStructureInfo == null) {
            MayerAndCieDriverStructureInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieDriverStructureInfo();
          }
          MayerAndCieDriverStructureInfo.MergeFrom(other.MayerAndCieDriverStructureInfo);
          break;
        case ValueOneofCase.MazakDriverStructureInfo:
          if (MazakDriverStructureInfo == null) {
            MazakDriverStructureInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakDriverStructureInfo();
          }
          MazakDriverStructureInfo.MergeFrom(other.MazakDriverStructureInfo);
          break;
        case ValueOneofCase.MitsubishiDriverStructureInfo:
          if (MitsubishiDriverStructureInfo == null) {
            MitsubishiDriverStructureInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MitsubishiDriverStructureInfo();
          }
          MitsubishiDriverStructureInfo.MergeFrom(other.MitsubishiDriverStructureInfo);
          break;
        case ValueOneofCase.MtConnectDriverStructureInfo:
          if (MtConnectDriverStructureInfo == null) {
            MtConnectDriverStructureInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectDriverStructureInfo();
          }
          MtConnectDriverStructureInfo.MergeFrom(other.MtConnectDriverStructureInfo);
          break;
        case ValueOneofCase.OkumaDriverStructureInfo:
          if (OkumaDriverStructureInfo == null) {
            OkumaDriverStructureInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaDriverStructureInfo();
          }
          OkumaDriverStructureInfo.MergeFrom(other.OkumaDriverStructureInfo);
          break;
        case ValueOneofCase.OpcUaDriverStructureInfo:
          if (OpcUaDriverStructureInfo == null) {
            OpcUaDriverStructureInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDriverStructureInfo();
          }
          OpcUaDriverStructureInfo.MergeFrom(other.OpcUaDriverStructureInfo);
          break;
        case ValueOneofCase.SiemensDriverStructureInfo:
          if (SiemensDriverStructureInfo == null) {
            SiemensDriverStructureInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensDriverStructureInfo();
          }
          SiemensDriverStructureInfo.MergeFrom(other.SiemensDriverStructureInfo);
          break;
        case ValueOneofCase.VseDriverStructureInfo:
          if (VseDriverStructureInfo == null) {
            VseDriverStructureInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VseDriverStructureInfo();
          }
          VseDriverStructureInfo.MergeFrom(other.VseDriverStructureInfo);
          break;
      }

      // The other's unknown fields are combined with this message's set, and the result of the
      // library call is stored back because that call returns the set to keep.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Hands this object to the library, which calls InternalMergeFrom. Whatever is read is merged
    /// into the current contents rather than replacing the whole message.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads fields until the tag reader returns 0, which ends the current message or the input.
    /// Each known tag builds a new sub-message, seeds it from the current one when the same case is
    /// active, reads the wire data on top of it and assigns it through the setter. So a field that
    /// appears twice is merged, while a later field of another case replaces the earlier one: input
    /// with field 3 and then field 4 ends with only field 4 set.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          // Any tag without a case goes to the unknown fields. That includes known field numbers
          // sent with another wire type; for example, field 1 as a varint has tag 8 and lands
          // here.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo();
            // Seeding from the existing value makes two occurrences of field 1 in one input
            // combine, as protobuf requires for message fields.
            if (valueCase_ == ValueOneofCase.DriverStructureInfo) {
              subBuilder.MergeFrom(DriverStructureInfo);
            }
            // Reads the length prefix and the nested message into subBuilder, which is assigned
            // only after it has been read in full.
            input.ReadMessage(subBuilder);
            // Assigning through the setter sets valueCase_ to this case and discards any other
            // alternative held before.
            DriverStructureInfo = subBuilder;
            break;
          }
          case 26: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DornierDriverStructureInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DornierDriverStructureInfo();
            if (valueCase_ == ValueOneofCase.DornierDriverStructureInfo) {
              subBuilder.MergeFrom(DornierDriverStructureInfo);
            }
            input.ReadMessage(subBuilder);
            DornierDriverStructureInfo = subBuilder;
            break;
          }
          case 34: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.FanucDriverStructureInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.FanucDriverStructureInfo();
            if (valueCase_ == ValueOneofCase.FanucDriverStructureInfo) {
              subBuilder.MergeFrom(FanucDriverStructureInfo);
            }
            input.ReadMessage(subBuilder);
            FanucDriverStructureInfo = subBuilder;
            break;
          }
          case 42: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetDriverStructureInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetDriverStructureInfo();
            if (valueCase_ == ValueOneofCase.HaasMnetDriverStructureInfo) {
              subBuilder.MergeFrom(HaasMnetDriverStructureInfo);
            }
            input.ReadMessage(subBuilder);
            HaasMnetDriverStructureInfo = subBuilder;
            break;
          }
          case 50: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationDriverStructureInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationDriverStructureInfo();
            if (valueCase_ == ValueOneofCase.HaasNextGenerationDriverStructureInfo) {
              subBuilder.MergeFrom(HaasNextGenerationDriverStructureInfo);
            }
            input.ReadMessage(subBuilder);
            HaasNextGenerationDriverStructureInfo = subBuilder;
            break;
          }
          case 58: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialDriverStructureInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialDriverStructureInfo();
            if (valueCase_ == ValueOneofCase.HaasSerialDriverStructureInfo) {
              subBuilder.MergeFrom(HaasSerialDriverStructureInfo);
            }
            input.ReadMessage(subBuilder);
            HaasSerialDriverStructureInfo = subBuilder;
            break;
          }
          case 82: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmDriverStructureInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmDriverStructureInfo();
            if (valueCase_ == ValueOneofCase.IfmDriverStructureInfo) {
              subBuilder.MergeFrom(IfmDriverStructureInfo);
            }
            input.ReadMessage(subBuilder);
            IfmDriverStructureInfo = subBuilder;
            break;
          }
          case 98: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieDriverStructureInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieDriverStructureInfo();
            if (valueCase_ == ValueOneofCase.MayerAndCieDriverStructureInfo) {
              subBuilder.MergeFrom(MayerAndCieDriverStructureInfo);
            }
            input.ReadMessage(subBuilder);
            MayerAndCieDriverStructureInfo = subBuilder;
            break;
          }
          case 106: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakDriverStructureInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakDriverStructureInfo();
            if (valueCase_ == ValueOneofCase.MazakDriverStructureInfo) {
              subBuilder.MergeFrom(MazakDriverStructureInfo);
            }
            input.ReadMessage(subBuilder);
            MazakDriverStructureInfo = subBuilder;
            break;
          }
          case 114: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MitsubishiDriverStructureInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MitsubishiDriverStructureInfo();
            if (valueCase_ == ValueOneofCase.MitsubishiDriverStructureInfo) {
              subBuilder.MergeFrom(MitsubishiDriverStructureInfo);
            }
            input.ReadMessage(subBuilder);
            MitsubishiDriverStructureInfo = subBuilder;
            break;
          }
          case 122: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectDriverStructureInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectDriverStructureInfo();
            if (valueCase_ == ValueOneofCase.MtConnectDriverStructureInfo) {
              subBuilder.MergeFrom(MtConnectDriverStructureInfo);
            }
            input.ReadMessage(subBuilder);
            MtConnectDriverStructureInfo = subBuilder;
            break;
          }
          // The case labels match the tag as decoded from its varint, so field 16's two bytes, 130
          // and 1, arrive here as the single number 130.
          case 130: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaDriverStructureInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaDriverStructureInfo();
            if (valueCase_ == ValueOneofCase.OkumaDriverStructureInfo) {
              subBuilder.MergeFrom(OkumaDriverStructureInfo);
            }
            input.ReadMessage(subBuilder);
            OkumaDriverStructureInfo = subBuilder;
            break;
          }
          case 146: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDriverStructureInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDriverStructureInfo();
            if (valueCase_ == ValueOneofCase.OpcUaDriverStructureInfo) {
              subBuilder.MergeFrom(OpcUaDriverStructureInfo);
            }
            input.ReadMessage(subBuilder);
            OpcUaDriverStructureInfo = subBuilder;
            break;
          }
          case 154: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensDriverStructureInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensDriverStructureInfo();
            if (valueCase_ == ValueOneofCase.SiemensDriverStructureInfo) {
              subBuilder.MergeFrom(SiemensDriverStructureInfo);
            }
            input.ReadMessage(subBuilder);
            SiemensDriverStructureInfo = subBuilder;
            break;
          }
          case 162: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VseDriverStructureInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VseDriverStructureInfo();
            if (valueCase_ == ValueOneofCase.VseDriverStructureInfo) {
              subBuilder.MergeFrom(VseDriverStructureInfo);
            }
            input.ReadMessage(subBuilder);
            VseDriverStructureInfo = subBuilder;
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
