/*
 * Defines two protobuf message classes that carry configuration data over gRPC. The first holds an
 * optional base configuration, minimum and maximum Duration periods and a repeated list of item
 * descriptors; the second holds a name, a value and a value-type code. Both run the same cycle:
 * the static Parser creates an empty instance, InternalMergeFrom fills it tag by tag from the
 * wire, InternalWriteTo emits the set fields in ascending field order, and CalculateSize predicts
 * that output's byte count. Fields the reader does not recognise are kept in _unknownFields and
 * written back out. Clone, Equals and MergeFrom all walk the same set of fields.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Lanlafen.DORSANEX.Grpc.ProtoContracts {

[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class OkumaSubscriptionSnapshotConfigurationInfo : pb::IMessage<OkumaSubscriptionSnapshotConfigurationInfo>
    , pb::IBufferMessage
{
  /// <summary>
  /// Shared, stateless parser whose factory hands each parse a fresh empty message, which
  /// InternalMergeFrom then fills.
  /// </summary>
  private static readonly pb::MessageParser<OkumaSubscriptionSnapshotConfigurationInfo> _parser = new pb::MessageParser<OkumaSubscriptionSnapshotConfigurationInfo>(() => new OkumaSubscriptionSnapshotConfigurationInfo());
  /// <summary>
  /// Holds fields read with tags this class does not handle. It stays null until the first such
  /// field arrives, which is why every use either checks for null or passes it to UnknownFieldSet
  /// helpers.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<OkumaSubscriptionSnapshotConfigurationInfo> Parser { get { return _parser; } }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Looks up this message's descriptor by its position, 119, in the contracts file descriptor's
    // message list, so the index has to match where the message sits in that list.
    get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[119]; }
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>Field number for the "base" field.</summary>
  public const int BaseFieldNumber = 1;
  /// <summary>
  /// Null means the field is absent: InternalWriteTo skips it, CalculateSize adds nothing for it
  /// and Equals treats two nulls as equal.
  /// </summary>
  private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo base_;

  /// <summary>Field number for the "minPeriod" field.</summary>
  public const int MinPeriodFieldNumber = 2;
  /// <summary>
  /// Null is distinct from a zero Duration. A present zero Duration is still written as its tag and
  /// a length prefix.
  /// </summary>
  private global::Google.Protobuf.WellKnownTypes.Duration minPeriod_;

  /// <summary>Field number for the "maxPeriod" field.</summary>
  public const int MaxPeriodFieldNumber = 3;
  private global::Google.Protobuf.WellKnownTypes.Duration maxPeriod_;

  /// <summary>Field number for the "items" field.</summary>
  public const int ItemsFieldNumber = 4;
  /// <summary>
  /// 34 is the wire tag for field 4: the field number shifted left by three bits (32) plus wire
  /// type 2, which marks length-delimited data. Each element is read with the item type's own
  /// Parser.
  /// </summary>
  private static readonly pb::FieldCodec<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf> _repeated_items_codec
      = pb::FieldCodec.ForMessage(34, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf.Parser);
  /// <summary>
  /// Readonly and never null, unlike the singular message fields, so Items exposes this same list
  /// for callers to change in place.
  /// </summary>
  private readonly pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf> items_ = new pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf>();


  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public OkumaSubscriptionSnapshotConfigurationInfo() {
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public OkumaSubscriptionSnapshotConfigurationInfo(OkumaSubscriptionSnapshotConfigurationInfo other) : this() {
    // Deep-copies each sub-message so the clone and the source can change independently; a null
    // source field stays null.
    base_ = other.base_ != null ? other.base_.Clone() : null;
    minPeriod_ = other.minPeriod_ != null ? other.minPeriod_.Clone() : null;
    maxPeriod_ = other.maxPeriod_ != null ? other.maxPeriod_.Clone() : null;
    // Replaces the empty list made by the field initialiser with a cloned list, so the two
    // messages do not share one RepeatedField.
    items_ = other.items_.Clone();
    // Unknown fields are copied too, so a clone writes the same bytes as its source.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public OkumaSubscriptionSnapshotConfigurationInfo Clone() {
    return new OkumaSubscriptionSnapshotConfigurationInfo(this);
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo Base {
    get { return base_; }
    // Accepts null, which clears the field. The object is stored as given, so later changes to it
    // through the caller's reference show up in this message.
    set {
      base_ = value;
    }
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public global::Google.Protobuf.WellKnownTypes.Duration MinPeriod {
    get { return minPeriod_; }
    set {
      minPeriod_ = value;
    }
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public global::Google.Protobuf.WellKnownTypes.Duration MaxPeriod {
    get { return maxPeriod_; }
    set {
      maxPeriod_ = value;
    }
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf> Items {
    // Get-only: change the contents with Clear and Add rather than by assigning a new list.
    get { return items_; }
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as OkumaSubscriptionSnapshotConfigurationInfo);
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(OkumaSubscriptionSnapshotConfigurationInfo other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // object.Equals treats two nulls as equal and a single null as unequal, then falls back to the
    // sub-message's own Equals. An absent Base and an empty Base therefore compare as different.
    if (!object.Equals(Base, other.Base)) return false;
    if (!object.Equals(MinPeriod, other.MinPeriod)) return false;
    if (!object.Equals(MaxPeriod, other.MaxPeriod)) return false;
    // RepeatedField equality compares the count and each element in order, so the same items in a
    // different order are unequal.
    if(!items_.Equals(other.items_)) return false;
    // Unknown fields take part, so two messages with identical known fields but different
    // unrecognised data are not equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    // Starts at 1 and XORs in the hash of each present field. Skipping null fields keeps the
    // result consistent with Equals, which treats two absent fields as equal.
    int hash = 1;
    if (base_ != null) hash ^= Base.GetHashCode();
    if (minPeriod_ != null) hash ^= MinPeriod.GetHashCode();
    if (maxPeriod_ != null) hash ^= MaxPeriod.GetHashCode();
    // The list is never null, so it is always mixed in; an empty list still contributes its own
    // hash.
    hash ^= items_.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    // Produces JSON for debugging and for the DebuggerDisplay attribute, not a format meant for
    // storage.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    // Routes through the buffer-based writer, which calls InternalWriteTo below.
    output.WriteRawMessage(this);
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields are written in ascending field number, with unknown fields last. Each tag is the
    // field number times eight plus wire type 2: 10 for field 1, 18 for field 2 and 26 for field
    // 3. Each tag is followed by a length prefix and the sub-message bytes.
    if (base_ != null) {
      output.WriteRawTag(10);
      output.WriteMessage(Base);
    }
    if (minPeriod_ != null) {
      output.WriteRawTag(18);
      output.WriteMessage(MinPeriod);
    }
    if (maxPeriod_ != null) {
      output.WriteRawTag(26);
      output.WriteMessage(MaxPeriod);
    }
    // Writes one tag-34 record per element; an empty list writes nothing.
    items_.WriteTo(ref output, _repeated_items_codec);
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    // Must agree byte for byte with InternalWriteTo, because the sizes of nested messages become
    // their length prefixes. A change to one method needs the same change in the other.
    int size = 0;
    if (base_ != null) {
      // The 1 is the single tag byte, which is enough for any tag below 128. ComputeMessageSize
      // adds the length prefix and the sub-message's own size, so a Base whose body is 5 bytes
      // adds 1 + 1 + 5 = 7.
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Base);
    }
    if (minPeriod_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(MinPeriod);
    }
    if (maxPeriod_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(MaxPeriod);
    }
    size += items_.CalculateSize(_repeated_items_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(OkumaSubscriptionSnapshotConfigurationInfo other) {
    // A null source is ignored rather than raising an error.
    if (other == null) {
      return;
    }
    // A present sub-message is merged into the existing one field by field instead of replacing
    // it; if the target is missing, it is created empty first. A null field in other leaves this
    // message's value untouched.
    if (other.base_ != null) {
      if (base_ == null) {
        Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo();
      }
      Base.MergeFrom(other.Base);
    }
    if (other.minPeriod_ != null) {
      if (minPeriod_ == null) {
        MinPeriod = new global::Google.Protobuf.WellKnownTypes.Duration();
      }
      MinPeriod.MergeFrom(other.MinPeriod);
    }
    if (other.maxPeriod_ != null) {
      if (maxPeriod_ == null) {
        MaxPeriod = new global::Google.Protobuf.WellKnownTypes.Duration();
      }
      MaxPeriod.MergeFrom(other.MaxPeriod);
    }
    // Appends other's items after the existing ones. Nothing is deduplicated, so merging the same
    // message twice doubles the list.
    items_.Add(other.items_);
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    // Delegates to the buffer-based reader, which calls InternalMergeFrom. Fields already set are
    // merged into, not cleared first.
    input.ReadRawMessage(this);
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the message, which ends the loop; any other tag selects a
    // case.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Unrecognised tags are kept rather than dropped, so InternalWriteTo can write them
          // back. This includes a known field number sent with a different wire type, such as tag
          // 8 for field 1 as a varint.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          // If field 1 occurs more than once in the input, later occurrences merge into the same
          // Base rather than replacing it, which matches MergeFrom.
          if (base_ == null) {
            Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo();
          }
          input.ReadMessage(Base);
          break;
        }
        case 18: {
          if (minPeriod_ == null) {
            MinPeriod = new global::Google.Protobuf.WellKnownTypes.Duration();
          }
          input.ReadMessage(MinPeriod);
          break;
        }
        case 26: {
          if (maxPeriod_ == null) {
            MaxPeriod = new global::Google.Protobuf.WellKnownTypes.Duration();
          }
          input.ReadMessage(MaxPeriod);
          break;
        }
        case 34: {
          // Each tag-34 record adds one element; the list is appended to and never cleared.
          items_.AddEntriesFrom(ref input, _repeated_items_codec);
          break;
        }
      }
    }
  }

}

[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class OpcUaDeviceAttributeInfo : pb::IMessage<OpcUaDeviceAttributeInfo>
    , pb::IBufferMessage
{
  /// <summary>
  /// Same pattern as the other class's parser: a shared instance that creates an empty message for
  /// each parse.
  /// </summary>
  private static readonly pb::MessageParser<OpcUaDeviceAttributeInfo> _parser = new pb::MessageParser<OpcUaDeviceAttributeInfo>(() => new OpcUaDeviceAttributeInfo());
  private pb::UnknownFieldSet _unknownFields;
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<OpcUaDeviceAttributeInfo> Parser { get { return _parser; } }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Same descriptor lookup as the other class, here at position 120 of the contracts message
    // list.
    get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[120]; }
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>Field number for the "name" field.</summary>
  public const int NameFieldNumber = 1;
  /// <summary>
  /// Name is stored as a NullableString message rather than a plain string. Null means absent and
  /// is not written, while any non-null instance is written, even an empty one.
  /// </summary>
  private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString name_;

  /// <summary>Field number for the "value" field.</summary>
  public const int ValueFieldNumber = 2;
  private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString value_;

  /// <summary>Field number for the "valueType" field.</summary>
  public const int ValueTypeFieldNumber = 3;
  /// <summary>
  /// Defaults to Empty, which acts as the unset value: it is not written, not counted in the size,
  /// not hashed and not copied by MergeFrom.
  /// </summary>
  private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.TypeCodeEnum valueType_ = global::Lanlafen.DORSANEX.Grpc.ProtoContracts.TypeCodeEnum.Empty;


  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public OpcUaDeviceAttributeInfo() {
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public OpcUaDeviceAttributeInfo(OpcUaDeviceAttributeInfo other) : this() {
    name_ = other.name_ != null ? other.name_.Clone() : null;
    value_ = other.value_ != null ? other.value_.Clone() : null;
    // The enum is a value type, so plain assignment copies it.
    valueType_ = other.valueType_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public OpcUaDeviceAttributeInfo Clone() {
    return new OpcUaDeviceAttributeInfo(this);
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString Name {
    get { return name_; }
    set {
      name_ = value;
    }
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString Value {
    get { return value_; }
    set {
      value_ = value;
    }
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.TypeCodeEnum ValueType {
    get { return valueType_; }
    set {
      valueType_ = value;
    }
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as OpcUaDeviceAttributeInfo);
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(OpcUaDeviceAttributeInfo other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (!object.Equals(Name, other.Name)) return false;
    if (!object.Equals(Value, other.Value)) return false;
    // Enums compare by their underlying number, so two unnamed numbers compare like any others.
    if (ValueType != other.ValueType) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (name_ != null) hash ^= Name.GetHashCode();
    if (value_ != null) hash ^= Value.GetHashCode();
    // Only a non-Empty ValueType changes the hash. Equals already treats Empty as equal to Empty,
    // so skipping it keeps the two methods consistent.
    if (ValueType != global::Lanlafen.DORSANEX.Grpc.ProtoContracts.TypeCodeEnum.Empty) hash ^= ValueType.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (name_ != null) {
      output.WriteRawTag(10);
      output.WriteMessage(Name);
    }
    if (value_ != null) {
      output.WriteRawTag(18);
      output.WriteMessage(Value);
    }
    // Tag 24 is field 3 with wire type 0, a varint, because enums travel as integers rather than
    // as length-delimited data.
    if (ValueType != global::Lanlafen.DORSANEX.Grpc.ProtoContracts.TypeCodeEnum.Empty) {
      output.WriteRawTag(24);
      output.WriteEnum((int) ValueType);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (name_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Name);
    }
    if (value_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Value);
    }
    if (ValueType != global::Lanlafen.DORSANEX.Grpc.ProtoContracts.TypeCodeEnum.Empty) {
      // ComputeEnumSize gives the varint length of the integer value: 1 byte for 0 to 127, more
      // for larger values, and 10 bytes for a negative value.
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ValueType);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(OpcUaDeviceAttributeInfo other) {
    if (other == null) {
      return;
    }
    if (other.name_ != null) {
      if (name_ == null) {
        Name = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
      }
      Name.MergeFrom(other.Name);
    }
    if (other.value_ != null) {
      if (value_ == null) {
        Value = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
      }
      Value.MergeFrom(other.Value);
    }
    // Because Empty is skipped, merging cannot reset ValueType to Empty; any non-Empty source
    // value overwrites the current one.
    if (other.ValueType != global::Lanlafen.DORSANEX.Grpc.ProtoContracts.TypeCodeEnum.Empty) {
      ValueType = other.ValueType;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          if (name_ == null) {
            Name = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
          }
          input.ReadMessage(Name);
          break;
        }
        case 18: {
          if (value_ == null) {
            Value = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
          }
          input.ReadMessage(Value);
          break;
        }
        case 24: {
          // The integer is cast straight to the enum, so a number with no named member is kept as
          // that number rather than rejected. A later tag-24 record overwrites an earlier one.
          ValueType = (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.TypeCodeEnum) input.ReadEnum();
          break;
        }
      }
    }
  }

}

}

#endregion
