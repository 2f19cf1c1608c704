/*
 * Wraps a protobuf oneof that holds at most one of sixteen driver-configuration message types. It
 * records which type is active in a case enum and keeps the instance in a single object field.
 * Every typed property reads through that pair: its getter returns the stored message only when
 * the case matches, and its setter replaces whatever was active. Cloning, hashing, merging, sizing
 * and the binary write and read paths all switch on the case, so only the active member takes
 * part. Equality compares every getter, but inactive ones are null on both sides. Wire fields that
 * match no case go to an unknown-field set and are written back after the active member.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Lanlafen.DORSANEX.Grpc.ProtoContracts {
  /// <summary>
  /// The debugger shows each instance through ToString, which renders the active member as
  /// diagnostic JSON instead of listing the private fields value_ and valueCase_.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class DriverConfigurationInfoOneOf : pb::IMessage<DriverConfigurationInfoOneOf>
      , pb::IBufferMessage
  {
      /// <summary>
      /// Shared static parser whose factory lambda creates a new empty instance each time it is
      /// invoked; parsing then fills that instance from the input.
      /// </summary>
      private static readonly pb::MessageParser<DriverConfigurationInfoOneOf> _parser = new pb::MessageParser<DriverConfigurationInfoOneOf>(() => new DriverConfigurationInfoOneOf());
      /// <summary>
      /// Holds fields read or merged from the wire whose tags match no case below. It stays null
      /// until the first such field arrives, and each method either checks it for null or hands it
      /// to a static helper.
      /// </summary>
      private pb::UnknownFieldSet _unknownFields;

      /// <summary>
      /// Static entry point for parsing; it returns the shared parser above, so every parse starts
      /// from an empty instance.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pb::MessageParser<DriverConfigurationInfoOneOf> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        // Looks up the descriptor by position in the contracts file's message list. The index has
        // to keep matching this message's position there, or reflection and the JSON formatter
        // used by ToString would describe a different message.
        get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[215]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        // Explicit interface member, so code holding only an IMessage reaches the same static
        // descriptor.
        get { return Descriptor; }
      }

      /// <summary>
      /// A new instance starts with no member set: the case is None, the value is null and there
      /// are no unknown fields.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public DriverConfigurationInfoOneOf() {
      }

      /// <summary>
      /// Copy constructor behind Clone; whatever it copies defines what a clone contains.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public DriverConfigurationInfoOneOf(DriverConfigurationInfoOneOf other) : this() {
        // At most one branch runs, the one matching the source's active case. When the source is
        // None nothing is assigned, and the copy differs from an empty instance only by any
        // unknown fields.
        switch (other.ValueCase) {
          case ValueOneofCase.DriverConfigurationInfo:
            // Assigns through the public setter rather than the backing field, so value_ and
            // valueCase_ change together. The copy stores the result of calling Clone on the
            // source's active member.
            DriverConfigurationInfo = other.DriverConfigurationInfo.Clone();
            break;
          case ValueOneofCase.DornierDriverConfigurationInfo:
            DornierDriverConfigurationInfo = other.DornierDriverConfigurationInfo.Clone();
            break;
          case ValueOneofCase.FanucDriverConfigurationInfo:
            FanucDriverConfigurationInfo = other.FanucDriverConfigurationInfo.Clone();
            break;
          case ValueOneofCase.HaasMnetDriverConfigurationInfo:
            HaasMnetDriverConfigurationInfo = other.HaasMnetDriverConfigurationInfo.Clone();
            break;
          case ValueOneofCase.HaasNextGenerationDriverConfigurationInfo:
            HaasNextGenerationDriverConfigurationInfo = other.HaasNextGenerationDriverConfigurationInfo.Clone();
            break;
          case ValueOneofCase.HaasSerialDriverConfigurationInfo:
            HaasSerialDriverConfigurationInfo = other.HaasSerialDriverConfigurationInfo.Clone();
            break;
          case ValueOneofCase.IfmDriverConfigurationInfo:
            IfmDriverConfigurationInfo = other.IfmDriverConfigurationInfo.Clone();
            break;
          case ValueOneofCase.MayerAndCieDriverConfigurationInfo:
            MayerAndCieDriverConfigurationInfo = other.MayerAndCieDriverConfigurationInfo.Clone();
            break;
          case ValueOneofCase.MazakDriverConfigurationInfo:
            MazakDriverConfigurationInfo = other.MazakDriverConfigurationInfo.Clone();
            break;
          case ValueOneofCase.MitsubishiDriverConfigurationInfo:
            MitsubishiDriverConfigurationInfo = other.MitsubishiDriverConfigurationInfo.Clone();
            break;
          case ValueOneofCase.MtConnectDriverConfigurationInfo:
            MtConnectDriverConfigurationInfo = other.MtConnectDriverConfigurationInfo.Clone();
            break;
          case ValueOneofCase.OkumaDriverConfigurationInfo:
            OkumaDriverConfigurationInfo = other.OkumaDriverConfigurationInfo.Clone();
            break;
          case ValueOneofCase.OpcUaDriverConfigurationInfo:
            OpcUaDriverConfigurationInfo = other.OpcUaDriverConfigurationInfo.Clone();
            break;
          case ValueOneofCase.SiemensOperateSl7DriverConfigurationInfo:
            SiemensOperateSl7DriverConfigurationInfo = other.SiemensOperateSl7DriverConfigurationInfo.Clone();
            break;
          case ValueOneofCase.SiemensOperateSldDriverConfigurationInfo:
            SiemensOperateSldDriverConfigurationInfo = other.SiemensOperateSldDriverConfigurationInfo.Clone();
            break;
          case ValueOneofCase.VirtualDriverConfigurationInfo:
            VirtualDriverConfigurationInfo = other.VirtualDriverConfigurationInfo.Clone();
            break;
        }

        // Unknown fields are copied as well, so a clone of a parsed message still writes back the
        // fields this type did not recognize.
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public DriverConfigurationInfoOneOf Clone() {
        // Only delegates to the copy constructor; any change to what gets copied belongs there.
        return new DriverConfigurationInfoOneOf(this);
      }

      /// <summary>
      /// Each field-number constant equals its ValueOneofCase value. The wire tag is the number
      /// shifted left three bits plus wire type 2, so field 1 gives 1 &lt;&lt; 3 | 2 = 10, the tag
      /// that InternalWriteTo writes and InternalMergeFrom matches.
      /// </summary>
      public const int DriverConfigurationInfoFieldNumber = 1;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo DriverConfigurationInfo {
        // Returns null rather than throwing when another case or None is active. Equals relies on
        // this when it compares each member in turn, and MergeFrom relies on it when it probes for
        // an existing member.
        get { return valueCase_ == ValueOneofCase.DriverConfigurationInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo) value_ : null; }
        // Setting any member replaces whatever was active. Setting null clears the whole union to
        // None, even when a different member was active: assigning null here while Mazak is active
        // drops the Mazak value.
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.DriverConfigurationInfo;
        }
      }

      /// <summary>
      /// No member uses field number 2, so a length-delimited tag for it (2 &lt;&lt; 3 | 2 = 18) is
      /// not matched in InternalMergeFrom and lands in the unknown-field set.
      /// </summary>
      public const int DornierDriverConfigurationInfoFieldNumber = 3;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DornierDriverConfigurationInfo DornierDriverConfigurationInfo {
        get { return valueCase_ == ValueOneofCase.DornierDriverConfigurationInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DornierDriverConfigurationInfo) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.DornierDriverConfigurationInfo;
        }
      }

      public const int FanucDriverConfigurationInfoFieldNumber = 4;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.FanucDriverConfigurationInfo FanucDriverConfigurationInfo {
        get { return valueCase_ == ValueOneofCase.FanucDriverConfigurationInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.FanucDriverConfigurationInfo) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.FanucDriverConfigurationInfo;
        }
      }

      public const int HaasMnetDriverConfigurationInfoFieldNumber = 5;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetDriverConfigurationInfo HaasMnetDriverConfigurationInfo {
        get { return valueCase_ == ValueOneofCase.HaasMnetDriverConfigurationInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetDriverConfigurationInfo) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.HaasMnetDriverConfigurationInfo;
        }
      }

      public const int HaasNextGenerationDriverConfigurationInfoFieldNumber = 6;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationDriverConfigurationInfo HaasNextGenerationDriverConfigurationInfo {
        get { return valueCase_ == ValueOneofCase.HaasNextGenerationDriverConfigurationInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationDriverConfigurationInfo) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.HaasNextGenerationDriverConfigurationInfo;
        }
      }

      public const int HaasSerialDriverConfigurationInfoFieldNumber = 7;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialDriverConfigurationInfo HaasSerialDriverConfigurationInfo {
        get { return valueCase_ == ValueOneofCase.HaasSerialDriverConfigurationInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialDriverConfigurationInfo) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.HaasSerialDriverConfigurationInfo;
        }
      }

      /// <summary>
      /// The numbers jump from 7 to 11 here; tags for fields 8 to 10 have no case and fall to the
      /// default branch when parsing.
      /// </summary>
      public const int IfmDriverConfigurationInfoFieldNumber = 11;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmDriverConfigurationInfo IfmDriverConfigurationInfo {
        get { return valueCase_ == ValueOneofCase.IfmDriverConfigurationInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmDriverConfigurationInfo) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.IfmDriverConfigurationInfo;
        }
      }

      /// <summary>
      /// Field number 12 has no member either; its tags are kept as unknown fields.
      /// </summary>
      public const int MayerAndCieDriverConfigurationInfoFieldNumber = 13;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieDriverConfigurationInfo MayerAndCieDriverConfigurationInfo {
        get { return valueCase_ == ValueOneofCase.MayerAndCieDriverConfigurationInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieDriverConfigurationInfo) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.MayerAndCieDriverConfigurationInfo;
        }
      }

      public const int MazakDriverConfigurationInfoFieldNumber = 14;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakDriverConfigurationInfo MazakDriverConfigurationInfo {
        get { return valueCase_ == ValueOneofCase.MazakDriverConfigurationInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakDriverConfigurationInfo) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.MazakDriverConfigurationInfo;
        }
      }

      public const int MitsubishiDriverConfigurationInfoFieldNumber = 15;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MitsubishiDriverConfigurationInfo MitsubishiDriverConfigurationInfo {
        get { return valueCase_ == ValueOneofCase.MitsubishiDriverConfigurationInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MitsubishiDriverConfigurationInfo) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.MitsubishiDriverConfigurationInfo;
        }
      }

      /// <summary>
      /// From field 16 upward the tag no longer fits in one varint byte. 16 &lt;&lt; 3 | 2 = 130 is
      /// written as the bytes 130 and 1, so CalculateSize adds 2 instead of 1 for this member and
      /// every later one.
      /// </summary>
      public const int MtConnectDriverConfigurationInfoFieldNumber = 16;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectDriverConfigurationInfo MtConnectDriverConfigurationInfo {
        get { return valueCase_ == ValueOneofCase.MtConnectDriverConfigurationInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectDriverConfigurationInfo) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.MtConnectDriverConfigurationInfo;
        }
      }

      public const int OkumaDriverConfigurationInfoFieldNumber = 17;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaDriverConfigurationInfo OkumaDriverConfigurationInfo {
        get { return valueCase_ == ValueOneofCase.OkumaDriverConfigurationInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaDriverConfigurationInfo) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.OkumaDriverConfigurationInfo;
        }
      }

      /// <summary>
      /// Field number 18 has no member between Okuma (17) and OpcUa (19).
      /// </summary>
      public const int OpcUaDriverConfigurationInfoFieldNumber = 19;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDriverConfigurationInfo OpcUaDriverConfigurationInfo {
        get { return valueCase_ == ValueOneofCase.OpcUaDriverConfigurationInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDriverConfigurationInfo) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.OpcUaDriverConfigurationInfo;
        }
      }

      public const int SiemensOperateSl7DriverConfigurationInfoFieldNumber = 20;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensOperateSl7DriverConfigurationInfo SiemensOperateSl7DriverConfigurationInfo {
        get { return valueCase_ == ValueOneofCase.SiemensOperateSl7DriverConfigurationInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensOperateSl7DriverConfigurationInfo) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.SiemensOperateSl7DriverConfigurationInfo;
        }
      }

      public const int SiemensOperateSldDriverConfigurationInfoFieldNumber = 21;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensOperateSldDriverConfigurationInfo SiemensOperateSldDriverConfigurationInfo {
        get { return valueCase_ == ValueOneofCase.SiemensOperateSldDriverConfigurationInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensOperateSldDriverConfigurationInfo) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.SiemensOperateSldDriverConfigurationInfo;
        }
      }

      /// <summary>
      /// Highest field number in the union: 22 &lt;&lt; 3 | 2 = 178, written as the two bytes 178
      /// and 1.
      /// </summary>
      public const int VirtualDriverConfigurationInfoFieldNumber = 22;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VirtualDriverConfigurationInfo VirtualDriverConfigurationInfo {
        get { return valueCase_ == ValueOneofCase.VirtualDriverConfigurationInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VirtualDriverConfigurationInfo) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.VirtualDriverConfigurationInfo;
        }
      }

      /// <summary>
      /// Holds the single active member typed as object, and the getters cast it back to the type
      /// named by valueCase_. The two fields have to change together, as the setters and ClearValue
      /// do; a mismatch would make a getter's cast fail.
      /// </summary>
      private object value_;
      /// <summary>
      /// The enum values are the field numbers themselves, so the case matches the wire numbering
      /// and can be XORed straight into the hash. None is 0, and no member uses that number.
      /// </summary>
      public enum ValueOneofCase {
        None = 0,
        DriverConfigurationInfo = 1,
        DornierDriverConfigurationInfo = 3,
        FanucDriverConfigurationInfo = 4,
        HaasMnetDriverConfigurationInfo = 5,
        HaasNextGenerationDriverConfigurationInfo = 6,
        HaasSerialDriverConfigurationInfo = 7,
        IfmDriverConfigurationInfo = 11,
        MayerAndCieDriverConfigurationInfo = 13,
        MazakDriverConfigurationInfo = 14,
        MitsubishiDriverConfigurationInfo = 15,
        MtConnectDriverConfigurationInfo = 16,
        OkumaDriverConfigurationInfo = 17,
        OpcUaDriverConfigurationInfo = 19,
        SiemensOperateSl7DriverConfigurationInfo = 20,
        SiemensOperateSldDriverConfigurationInfo = 21,
        VirtualDriverConfigurationInfo = 22,
      }
      /// <summary>
      /// Defaults to None, so on a fresh or cleared instance every typed getter returns null.
      /// </summary>
      private ValueOneofCase valueCase_ = ValueOneofCase.None;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ValueOneofCase ValueCase {
        // Tells callers which typed property holds data; all the others return null.
        get { return valueCase_; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearValue() {
        // Clears both halves of the union together. Unknown fields are left as they are.
        valueCase_ = ValueOneofCase.None;
        value_ = null;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override bool Equals(object other) {
        // Any argument that is not this type becomes null through the as cast, so it compares
        // unequal.
        return Equals(other as DriverConfigurationInfoOneOf);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Equals(DriverConfigurationInfoOneOf other) {
        // Null is never equal, and the same reference is always equal without comparing members.
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // Inactive getters return null on both sides, so these sixteen checks in effect compare
        // only the active members, each with its own Equals. If the two instances have different
        // active cases, one side is non-null for one of the two members and that check fails.
        if (!object.Equals(DriverConfigurationInfo, other.DriverConfigurationInfo)) return false;
        if (!object.Equals(DornierDriverConfigurationInfo, other.DornierDriverConfigurationInfo)) return false;
        if (!object.Equals(FanucDriverConfigurationInfo, other.FanucDriverConfigurationInfo)) return false;
        if (!object.Equals(HaasMnetDriverConfigurationInfo, other.HaasMnetDriverConfigurationInfo)) return false;
        if (!object.Equals(HaasNextGenerationDriverConfigurationInfo, other.HaasNextGenerationDriverConfigurationInfo)) return false;
        if (!object.Equals(HaasSerialDriverConfigurationInfo, other.HaasSerialDriverConfigurationInfo)) return false;
        if (!object.Equals(IfmDriverConfigurationInfo, other.IfmDriverConfigurationInfo)) return false;
        if (!object.Equals(MayerAndCieDriverConfigurationInfo, other.MayerAndCieDriverConfigurationInfo)) return false;
        if (!object.Equals(MazakDriverConfigurationInfo, other.MazakDriverConfigurationInfo)) return false;
        if (!object.Equals(MitsubishiDriverConfigurationInfo, other.MitsubishiDriverConfigurationInfo)) return false;
        if (!object.Equals(MtConnectDriverConfigurationInfo, other.MtConnectDriverConfigurationInfo)) return false;
        if (!object.Equals(OkumaDriverConfigurationInfo, other.OkumaDriverConfigurationInfo)) return false;
        if (!object.Equals(OpcUaDriverConfigurationInfo, other.OpcUaDriverConfigurationInfo)) return false;
        if (!object.Equals(SiemensOperateSl7DriverConfigurationInfo, other.SiemensOperateSl7DriverConfigurationInfo)) return false;
        if (!object.Equals(SiemensOperateSldDriverConfigurationInfo, other.SiemensOperateSldDriverConfigurationInfo)) return false;
        if (!object.Equals(VirtualDriverConfigurationInfo, other.VirtualDriverConfigurationInfo)) return false;
        // Compares the active cases directly as well, then the unknown fields. Two instances that
        // differ only in preserved unknown data are therefore unequal.
        if (ValueCase != other.ValueCase) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override int GetHashCode() {
        // Starts at 1 and XORs in only the active member's hash, then the case number and any
        // unknown fields. With no member and no unknown fields the result is 1 ^ 0 = 1; with Fanuc
        // active and member hash h it is 1 ^ h ^ 4.
        int hash = 1;
        // At most one of these conditions holds. When a case is set its setter stored a non-null
        // value, so the getter returns an object here and GetHashCode can be called on it.
        if (valueCase_ == ValueOneofCase.DriverConfigurationInfo) hash ^= DriverConfigurationInfo.GetHashCode();
        if (valueCase_ == ValueOneofCase.DornierDriverConfigurationInfo) hash ^= DornierDriverConfigurationInfo.GetHashCode();
        if (valueCase_ == ValueOneofCase.FanucDriverConfigurationInfo) hash ^= FanucDriverConfigurationInfo.GetHashCode();
        if (valueCase_ == ValueOneofCase.HaasMnetDriverConfigurationInfo) hash ^= HaasMnetDriverConfigurationInfo.GetHashCode();
        if (valueCase_ == ValueOneofCase.HaasNextGenerationDriverConfigurationInfo) hash ^= HaasNextGenerationDriverConfigurationInfo.GetHashCode();
        if (valueCase_ == ValueOneofCase.HaasSerialDriverConfigurationInfo) hash ^= HaasSerialDriverConfigurationInfo.GetHashCode();
        if (valueCase_ == ValueOneofCase.IfmDriverConfigurationInfo) hash ^= IfmDriverConfigurationInfo.GetHashCode();
        if (valueCase_ == ValueOneofCase.MayerAndCieDriverConfigurationInfo) hash ^= MayerAndCieDriverConfigurationInfo.GetHashCode();
        if (valueCase_ == ValueOneofCase.MazakDriverConfigurationInfo) hash ^= MazakDriverConfigurationInfo.GetHashCode();
        if (valueCase_ == ValueOneofCase.MitsubishiDriverConfigurationInfo) hash ^= MitsubishiDriverConfigurationInfo.GetHashCode();
        if (valueCase_ == ValueOneofCase.MtConnectDriverConfigurationInfo) hash ^= MtConnectDriverConfigurationInfo.GetHashCode();
        if (valueCase_ == ValueOneofCase.OkumaDriverConfigurationInfo) hash ^= OkumaDriverConfigurationInfo.GetHashCode();
        if (valueCase_ == ValueOneofCase.OpcUaDriverConfigurationInfo) hash ^= OpcUaDriverConfigurationInfo.GetHashCode();
        if (valueCase_ == ValueOneofCase.SiemensOperateSl7DriverConfigurationInfo) hash ^= SiemensOperateSl7DriverConfigurationInfo.GetHashCode();
        if (valueCase_ == ValueOneofCase.SiemensOperateSldDriverConfigurationInfo) hash ^= SiemensOperateSldDriverConfigurationInfo.GetHashCode();
        if (valueCase_ == ValueOneofCase.VirtualDriverConfigurationInfo) hash ^= VirtualDriverConfigurationInfo.GetHashCode();
        // Mixing in the case number keeps apart members of different cases whose own hashes happen
        // to match.
        hash ^= (int) valueCase_;
        // Unknown fields contribute only once some have been read or merged, matching the null
        // check on the write path.
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override string ToString() {
        // Formats through the library's JSON formatter in diagnostic mode; this is also the text
        // the DebuggerDisplay attribute shows.
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void WriteTo(pb::CodedOutputStream output) {
        // Routes into InternalWriteTo through the buffer-based writer. The bytes written must
        // agree exactly with what CalculateSize reports, since callers size their output from it.
        output.WriteRawMessage(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        // Each block writes the tag and then the member with its length prefix. Only the active
        // case passes its check, so at most one member is written, followed by any unknown fields.
        if (valueCase_ == ValueOneofCase.DriverConfigurationInfo) {
          // Tag 10 is field 1 with wire type 2 (1 << 3 | 2). The other one-byte tags follow the
          // same formula: field 11 gives 88 + 2 = 90 and field 15 gives 122.
          output.WriteRawTag(10);
          output.WriteMessage(DriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.DornierDriverConfigurationInfo) {
          output.WriteRawTag(26);
          output.WriteMessage(DornierDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.FanucDriverConfigurationInfo) {
          output.WriteRawTag(34);
          output.WriteMessage(FanucDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.HaasMnetDriverConfigurationInfo) {
          output.WriteRawTag(42);
          output.WriteMessage(HaasMnetDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.HaasNextGenerationDriverConfigurationInfo) {
          output.WriteRawTag(50);
          output.WriteMessage(HaasNextGenerationDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.HaasSerialDriverConfigurationInfo) {
          output.WriteRawTag(58);
          output.WriteMessage(HaasSerialDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.IfmDriverConfigurationInfo) {
          output.WriteRawTag(90);
          output.WriteMessage(IfmDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.MayerAndCieDriverConfigurationInfo) {
          output.WriteRawTag(106);
          output.WriteMessage(MayerAndCieDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.MazakDriverConfigurationInfo) {
          output.WriteRawTag(114);
          output.WriteMessage(MazakDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.MitsubishiDriverConfigurationInfo) {
          output.WriteRawTag(122);
          output.WriteMessage(MitsubishiDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.MtConnectDriverConfigurationInfo) {
          // Two-byte varint tag for field 16. The tag value 130 exceeds 127, so it goes out as 130
          // (the low seven bits, 2, plus the continuation bit) followed by 1 (the remaining 128).
          output.WriteRawTag(130, 1);
          output.WriteMessage(MtConnectDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.OkumaDriverConfigurationInfo) {
          output.WriteRawTag(138, 1);
          output.WriteMessage(OkumaDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.OpcUaDriverConfigurationInfo) {
          output.WriteRawTag(154, 1);
          output.WriteMessage(OpcUaDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.SiemensOperateSl7DriverConfigurationInfo) {
          output.WriteRawTag(162, 1);
          output.WriteMessage(SiemensOperateSl7DriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.SiemensOperateSldDriverConfigurationInfo) {
          output.WriteRawTag(170, 1);
          output.WriteMessage(SiemensOperateSldDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.VirtualDriverConfigurationInfo) {
          output.WriteRawTag(178, 1);
          output.WriteMessage(VirtualDriverConfigurationInfo);
        }
        // Unknown fields go last, after the known member, so re-serializing a parsed message keeps
        // the data this type did not recognize.
        if (_unknownFields != null) {
          _unknownFields.WriteTo(ref output);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int CalculateSize() {
        // Sums the same pieces InternalWriteTo emits: the tag bytes plus ComputeMessageSize, which
        // counts the member's length prefix and body. An instance with no member and no unknown
        // fields has size 0.
        int size = 0;
        if (valueCase_ == ValueOneofCase.DriverConfigurationInfo) {
          // One tag byte is enough for field numbers 1 through 15.
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(DriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.DornierDriverConfigurationInfo) {
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(DornierDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.FanucDriverConfigurationInfo) {
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(FanucDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.HaasMnetDriverConfigurationInfo) {
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(HaasMnetDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.HaasNextGenerationDriverConfigurationInfo) {
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(HaasNextGenerationDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.HaasSerialDriverConfigurationInfo) {
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(HaasSerialDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.IfmDriverConfigurationInfo) {
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(IfmDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.MayerAndCieDriverConfigurationInfo) {
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(MayerAndCieDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.MazakDriverConfigurationInfo) {
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(MazakDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.MitsubishiDriverConfigurationInfo) {
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(MitsubishiDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.MtConnectDriverConfigurationInfo) {
          // Two tag bytes from field 16 upward, matching the two-byte raw tags in InternalWriteTo.
          // A field number that moved across the 15/16 boundary would change both places.
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(MtConnectDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.OkumaDriverConfigurationInfo) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(OkumaDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.OpcUaDriverConfigurationInfo) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(OpcUaDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.SiemensOperateSl7DriverConfigurationInfo) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(SiemensOperateSl7DriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.SiemensOperateSldDriverConfigurationInfo) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(SiemensOperateSldDriverConfigurationInfo);
        }
        if (valueCase_ == ValueOneofCase.VirtualDriverConfigurationInfo) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(VirtualDriverConfigurationInfo);
        }
        // Unknown fields count only when present, mirroring the write path.
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(DriverConfigurationInfoOneOf other) {
        // Merging from null does nothing rather than throwing.
        if (other == null) {
          return;
        }
        // If other has the same case as this instance, its member merges into the existing one. If
        // it has a different case, the getter here returns null, so a new empty member is set,
        // which switches the case and drops the old value, and is then merged. When other is None,
        // only unknown fields are merged.
        switch (other.ValueCase) {
          case ValueOneofCase.DriverConfigurationInfo:
            // Creating the empty member through the setter also switches valueCase_ to this case
            // before the merge.
            if (DriverConfigurationInfo == null) {
              DriverConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo();
            }
            DriverConfigurationInfo.MergeFrom(other.DriverConfigurationInfo);
            break;
          case ValueOneofCase.DornierDriverConfigurationInfo:
            if (DornierDriverConfigurationInfo == null) {
              DornierDriverConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DornierDriverConfigurationInfo();
            }
            DornierDriverConfigurationInfo.MergeFrom(other.DornierDriverConfigurationInfo);
            break;
          case ValueOneofCase.FanucDriverConfigurationInfo:
            if (FanucDriverConfigurationInfo == null) {
              FanucDriverConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.FanucDriverConfigurationInfo();
            }
            FanucDriverConfigurationInfo.MergeFrom(other.FanucDriverConfigurationInfo);
            break;
          case ValueOneofCase.HaasMnetDriverConfigurationInfo:
            if (HaasMnetDriverConfigurationInfo == null) {
              HaasMnetDriverConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetDriverConfigurationInfo();
            }
            HaasMnetDriverConfigurationInfo.MergeFrom(other.HaasMnetDriverConfigurationInfo);
            break;
          case ValueOneofCase.HaasNextGenerationDriverConfigurationInfo:
            if (HaasNextGenerationDriverConfigurationInfo == null) {
              HaasNextGenerationDriverConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationDriverConfigurationInfo();
            }
            HaasNextGenerationDriverConfigurationInfo.MergeFrom(other.HaasNextGenerationDriverConfigurationInfo);
            break;
          case ValueOneofCase.HaasSerialDriverConfigurationInfo:
            if (HaasSerialDriverConfigurationInfo == null) {
              HaasSerialDriverConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialDriverConfigurationInfo();
            }
            HaasSerialDriverConfigurationInfo.MergeFrom(other.HaasSerialDriverConfigurationInfo);
            break;
          case ValueOneofCase.IfmDriverConfigurationInfo:
            if (IfmDriverConfigurationInfo == null) {
              IfmDriverConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmDriverConfigurationInfo();
            }
            IfmDriverConfigurationInfo.MergeFrom(other.IfmDriverConfigurationInfo);
            break;
          case ValueOneofCase.MayerAndCieDriverConfigurationInfo:
            if (MayerAndCieDriverConfigurationInfo == null) {
              MayerAndCieDriverConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieDriverConfigurationInfo();
            }
            MayerAndCieDriverConfigurationInfo.MergeFrom(other.MayerAndCieDriverConfigurationInfo);
            break;
          case ValueOneofCase.MazakDriverConfigurationInfo:
            if (MazakDriverConfigurationInfo == null) {
              MazakDriverConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakDriverConfigurationInfo();
            }
            MazakDriverConfigurationInfo.MergeFrom(other.MazakDriverConfigurationInfo);
            break;
          case ValueOneofCase.MitsubishiDriverConfigurationInfo:
            if (MitsubishiDriverConfigurationInfo == null) {
              MitsubishiDriverConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MitsubishiDriverConfigurationInfo();
            }
            MitsubishiDriverConfigurationInfo.MergeFrom(other.MitsubishiDriverConfigurationInfo);
            break;
          case ValueOneofCase.MtConnectDriverConfigurationInfo:
            if (MtConnectDriverConfigurationInfo == null) {
              MtConnectDriverConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectDriverConfigurationInfo();
            }
            MtConnectDriverConfigurationInfo.MergeFrom(other.MtConnectDriverConfigurationInfo);
            break;
          case ValueOneofCase.OkumaDriverConfigurationInfo:
            if (OkumaDriverConfigurationInfo == null) {
              OkumaDriverConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaDriverConfigurationInfo();
            }
            OkumaDriverConfigurationInfo.MergeFrom(other.OkumaDriverConfigurationInfo);
            break;
          case ValueOneofCase.OpcUaDriverConfigurationInfo:
            if (OpcUaDriverConfigurationInfo == null) {
              OpcUaDriverConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDriverConfigurationInfo();
            }
            OpcUaDriverConfigurationInfo.MergeFrom(other.OpcUaDriverConfigurationInfo);
            break;
          case ValueOneofCase.SiemensOperateSl7DriverConfigurationInfo:
            if (SiemensOperateSl7DriverConfigurationInfo == null) {
              SiemensOperateSl7DriverConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensOperateSl7DriverConfigurationInfo();
            }
            SiemensOperateSl7DriverConfigurationInfo.MergeFrom(other.SiemensOperateSl7DriverConfigurationInfo);
            break;
          case ValueOneofCase.SiemensOperateSldDriverConfigurationInfo:
            if (SiemensOperateSldDriverConfigurationInfo == null) {
              SiemensOperateSldDriverConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensOperateSldDriverConfigurationInfo();
            }
            SiemensOperateSldDriverConfigurationInfo.MergeFrom(other.SiemensOperateSldDriverConfigurationInfo);
            break;
          case ValueOneofCase.VirtualDriverConfigurationInfo:
            if (VirtualDriverConfigurationInfo == null) {
              VirtualDriverConfigurationInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VirtualDriverConfigurationInfo();
            }
            VirtualDriverConfigurationInfo.MergeFrom(other.VirtualDriverConfigurationInfo);
            break;
        }

        // Unknown fields from both sides are combined whatever the active cases were.
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(pb::CodedInputStream input) {
        // Stream-based entry point; the tag loop itself is InternalMergeFrom.
        input.ReadRawMessage(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        uint tag;
        // Reads tags until ReadTag returns 0, which happens at the end of the input or of the
        // current length-limited message. Each tag is field number << 3 | wire type, so the case
        // labels below are those combined values.
        while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
            default:
              // Any tag not listed is stored in the unknown-field set rather than dropped. That
              // includes the unused field numbers and known numbers arriving with another wire
              // type, such as field 1 as varint (tag 8).
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            case 10: {
              // Builds a new member for every occurrence of the tag instead of reading into the
              // current one in place.
              global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo();
              // When this case is already active, the existing value is merged into the builder
              // first, so repeated occurrences of the same field accumulate. A member of a
              // different case is discarded when the setter runs below.
              if (valueCase_ == ValueOneofCase.DriverConfigurationInfo) {
                subBuilder.MergeFrom(DriverConfigurationInfo);
              }
              // Reads the length prefix and then the member's own fields, limited to that length.
              input.ReadMessage(subBuilder);
              // The setter switches valueCase_ to this member. When one input carries several
              // different members, the last one read wins.
              DriverConfigurationInfo = subBuilder;
              break;
            }
            case 26: {
              global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DornierDriverConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DornierDriverConfigurationInfo();
              if (valueCase_ == ValueOneofCase.DornierDriverConfigurationInfo) {
                subBuilder.MergeFrom(DornierDriverConfigurationInfo);
              }
              input.ReadMessage(subBuilder);
              DornierDriverConfigurationInfo = subBuilder;
              break;
            }
            case 34: {
              global::Lanlafen.DORSANEX.Grpc.ProtoContracts.FanucDriverConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.FanucDriverConfigurationInfo();
              if (valueCase_ == ValueOneofCase.FanucDriverConfigurationInfo) {
                subBuilder.MergeFrom(FanucDriverConfigurationInfo);
              }
              input.ReadMessage(subBuilder);
              FanucDriverConfigurationInfo = subBuilder;
              break;
            }
            case 42: {
              global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetDriverConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetDriverConfigurationInfo();
              if (valueCase_ == ValueOneofCase.HaasMnetDriverConfigurationInfo) {
                subBuilder.MergeFrom(HaasMnetDriverConfigurationInfo);
              }
              input.ReadMessage(subBuilder);
              HaasMnetDriverConfigurationInfo = subBuilder;
              break;
            }
            case 50: {
              global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationDriverConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationDriverConfigurationInfo();
              if (valueCase_ == ValueOneofCase.HaasNextGenerationDriverConfigurationInfo) {
                subBuilder.MergeFrom(HaasNextGenerationDriverConfigurationInfo);
              }
              input.ReadMessage(subBuilder);
              HaasNextGenerationDriverConfigurationInfo = subBuilder;
              break;
            }
            case 58: {
              global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialDriverConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialDriverConfigurationInfo();
              if (valueCase_ == ValueOneofCase.HaasSerialDriverConfigurationInfo) {
                subBuilder.MergeFrom(HaasSerialDriverConfigurationInfo);
              }
              input.ReadMessage(subBuilder);
              HaasSerialDriverConfigurationInfo = subBuilder;
              break;
            }
            case 90: {
              global::Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmDriverConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmDriverConfigurationInfo();
              if (valueCase_ == ValueOneofCase.IfmDriverConfigurationInfo) {
                subBuilder.MergeFrom(IfmDriverConfigurationInfo);
              }
              input.ReadMessage(subBuilder);
              IfmDriverConfigurationInfo = subBuilder;
              break;
            }
            case 106: {
              global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieDriverConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieDriverConfigurationInfo();
              if (valueCase_ == ValueOneofCase.MayerAndCieDriverConfigurationInfo) {
                subBuilder.MergeFrom(MayerAndCieDriverConfigurationInfo);
              }
              input.ReadMessage(subBuilder);
              MayerAndCieDriverConfigurationInfo = subBuilder;
              break;
            }
            case 114: {
              global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakDriverConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakDriverConfigurationInfo();
              if (valueCase_ == ValueOneofCase.MazakDriverConfigurationInfo) {
                subBuilder.MergeFrom(MazakDriverConfigurationInfo);
              }
              input.ReadMessage(subBuilder);
              MazakDriverConfigurationInfo = subBuilder;
              break;
            }
            case 122: {
              global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MitsubishiDriverConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MitsubishiDriverConfigurationInfo();
              if (valueCase_ == ValueOneofCase.MitsubishiDriverConfigurationInfo) {
                subBuilder.MergeFrom(MitsubishiDriverConfigurationInfo);
              }
              input.ReadMessage(subBuilder);
              MitsubishiDriverConfigurationInfo = subBuilder;
              break;
            }
            // Label 130 is the decoded value of the two-byte tag for field 16, not its first raw
            // byte; ReadTag has already combined the bytes 130 and 1.
            case 130: {
              global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectDriverConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectDriverConfigurationInfo();
              if (valueCase_ == ValueOneofCase.MtConnectDriverConfigurationInfo) {
                subBuilder.MergeFrom(MtConnectDriverConfigurationInfo);
              }
              input.ReadMessage(subBuilder);
              MtConnectDriverConfigurationInfo = subBuilder;
              break;
            }
            case 138: {
              global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaDriverConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaDriverConfigurationInfo();
              if (valueCase_ == ValueOneofCase.OkumaDriverConfigurationInfo) {
                subBuilder.MergeFrom(OkumaDriverConfigurationInfo);
              }
              input.ReadMessage(subBuilder);
              OkumaDriverConfigurationInfo = subBuilder;
              break;
            }
            case 154: {
              global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDriverConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDriverConfigurationInfo();
              if (valueCase_ == ValueOneofCase.OpcUaDriverConfigurationInfo) {
                subBuilder.MergeFrom(OpcUaDriverConfigurationInfo);
              }
              input.ReadMessage(subBuilder);
              OpcUaDriverConfigurationInfo = subBuilder;
              break;
            }
            case 162: {
              global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensOperateSl7DriverConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensOperateSl7DriverConfigurationInfo();
              if (valueCase_ == ValueOneofCase.SiemensOperateSl7DriverConfigurationInfo) {
                subBuilder.MergeFrom(SiemensOperateSl7DriverConfigurationInfo);
              }
              input.ReadMessage(subBuilder);
              SiemensOperateSl7DriverConfigurationInfo = subBuilder;
              break;
            }
            case 170: {
              global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensOperateSldDriverConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensOperateSldDriverConfigurationInfo();
              if (valueCase_ == ValueOneofCase.SiemensOperateSldDriverConfigurationInfo) {
                subBuilder.MergeFrom(SiemensOperateSldDriverConfigurationInfo);
              }
              input.ReadMessage(subBuilder);
              SiemensOperateSldDriverConfigurationInfo = subBuilder;
              break;
            }
            // Last case, field 22 (tag 178). A new member would need a case here plus matching
            // branches in the write, size, merge, copy, equality and hash paths and a
            // ValueOneofCase value.
            case 178: {
              global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VirtualDriverConfigurationInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VirtualDriverConfigurationInfo();
              if (valueCase_ == ValueOneofCase.VirtualDriverConfigurationInfo) {
                subBuilder.MergeFrom(VirtualDriverConfigurationInfo);
              }
              input.ReadMessage(subBuilder);
              VirtualDriverConfigurationInfo = subBuilder;
              break;
            }
          }
        }
      }
  }
}

#endregion Designer generated code
