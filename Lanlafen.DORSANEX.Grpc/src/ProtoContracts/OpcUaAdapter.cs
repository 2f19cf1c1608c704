/*
 * Defines two protobuf message types for OPC UA snapshot settings: a snapshot-level configuration
 * and a per-tag item descriptor that can carry its own read rules. Each class implements the
 * Google.Protobuf message interfaces by hand-coded field logic. Writing goes WriteTo →
 * CodedOutputStream.WriteRawMessage → InternalWriteTo, and parsing goes Parser or
 * MergeFrom(CodedInputStream) → ReadRawMessage → InternalMergeFrom, which loops over wire tags.
 * CalculateSize must predict exactly the bytes InternalWriteTo emits, field by field. Scalars
 * equal to zero or false and null sub-messages are skipped on the wire. Unrecognized tags are kept
 * in _unknownFields so a parse-then-write round trip keeps them.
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
  /// Описание конфигурации снимка данных OPC UA
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class OpcUaSnapshotConfigurationInfo : pb::IMessage<OpcUaSnapshotConfigurationInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The factory hands the parser an empty instance, and parsing then merges wire data into it,
    /// so any field absent from the input keeps its default.
    /// </summary>
    private static readonly pb::MessageParser<OpcUaSnapshotConfigurationInfo> _parser = new pb::MessageParser<OpcUaSnapshotConfigurationInfo>(() => new OpcUaSnapshotConfigurationInfo());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<OpcUaSnapshotConfigurationInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The index selects this message from the contracts reflection descriptor's message list, so
      // it must stay aligned with that descriptor or reflection and JSON formatting will describe
      // the wrong type.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[140]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Stays null until InternalMergeFrom meets an unrecognized tag or a merge brings unknown data
    /// in; every method that reads it checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaSnapshotConfigurationInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaSnapshotConfigurationInfo(OpcUaSnapshotConfigurationInfo other) : this() {
      // This is a deep copy: the sub-message and both repeated lists are cloned, so editing the
      // copy never touches the source, and a null Base stays null.
      base_ = other.base_ != null ? other.base_.Clone() : null;
      readPeriodMs_ = other.readPeriodMs_;
      readTimeoutMs_ = other.readTimeoutMs_;
      readRules_ = other.readRules_.Clone();
      items_ = other.items_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaSnapshotConfigurationInfo Clone() {
      return new OpcUaSnapshotConfigurationInfo(this);
    }

    /// <summary>Field number for the "base" field.</summary>
    public const int BaseFieldNumber = 1;
    /// <summary>
    /// Null means the field is absent; it is then neither written, counted in the size, nor mixed
    /// into the hash.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo base_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo Base {
      get { return base_; }
      set {
        base_ = value;
      }
    }

    /// <summary>Field number for the "readPeriodMs" field.</summary>
    public const int ReadPeriodMsFieldNumber = 2;
    /// <summary>
    /// Proto3 semantics: a value of 0 cannot be told apart from "not set" and is not written, so a
    /// receiver sees 0 in both cases.
    /// </summary>
    private int readPeriodMs_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int ReadPeriodMs {
      get { return readPeriodMs_; }
      set {
        readPeriodMs_ = value;
      }
    }

    /// <summary>Field number for the "readTimeoutMs" field.</summary>
    public const int ReadTimeoutMsFieldNumber = 3;
    private int readTimeoutMs_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int ReadTimeoutMs {
      get { return readTimeoutMs_; }
      set {
        readTimeoutMs_ = value;
      }
    }

    /// <summary>Field number for the "readRules" field.</summary>
    public const int ReadRulesFieldNumber = 4;
    /// <summary>
    /// Tag 34 is (field 4 &lt;&lt; 3) | wire type 2 (length-delimited); each rule element is
    /// written as its own tagged, length-prefixed record.
    /// </summary>
    private static readonly pb::FieldCodec<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaReadRuleOneOf> _repeated_readRules_codec
        = pb::FieldCodec.ForMessage(34, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaReadRuleOneOf.Parser);
    /// <summary>
    /// Readonly with a getter only: the list is never null and callers change it in place, while
    /// Clone and the copy constructor build a new list instead.
    /// </summary>
    private readonly pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaReadRuleOneOf> readRules_ = new pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaReadRuleOneOf>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaReadRuleOneOf> ReadRules {
      get { return readRules_; }
    }

    /// <summary>Field number for the "items" field.</summary>
    public const int ItemsFieldNumber = 5;
    /// <summary>
    /// Tag 42 is (field 5 &lt;&lt; 3) | 2, the length-delimited encoding for the repeated item
    /// messages.
    /// </summary>
    private static readonly pb::FieldCodec<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf> _repeated_items_codec
        = pb::FieldCodec.ForMessage(42, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf.Parser);
    private readonly pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf> items_ = new pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf> Items {
      get { return items_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // A non-matching type becomes null through the cast, and the typed overload then returns
      // false.
      return Equals(other as OpcUaSnapshotConfigurationInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(OpcUaSnapshotConfigurationInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal but null and an empty Base as different, so an
      // absent Base and a present empty one compare unequal.
      if (!object.Equals(Base, other.Base)) return false;
      if (ReadPeriodMs != other.ReadPeriodMs) return false;
      if (ReadTimeoutMs != other.ReadTimeoutMs) return false;
      // RepeatedField equality compares count and elements in order, so the same rules listed in a
      // different order make the messages unequal.
      if(!readRules_.Equals(other.readRules_)) return false;
      if(!items_.Equals(other.items_)) return false;
      // Unknown fields take part in equality, so two messages that differ only in fields this type
      // cannot name are still unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each set field; zero scalars and null messages are skipped so the
      // hash stays consistent with Equals.
      int hash = 1;
      if (base_ != null) hash ^= Base.GetHashCode();
      if (ReadPeriodMs != 0) hash ^= ReadPeriodMs.GetHashCode();
      if (ReadTimeoutMs != 0) hash ^= ReadTimeoutMs.GetHashCode();
      hash ^= readRules_.GetHashCode();
      hash ^= items_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo through IBufferMessage, so the field logic
      // lives only there.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending field-number order; tag 10 is (1 << 3) | 2, then the
      // library writes the sub-message length and body.
      if (base_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Base);
      }
      if (ReadPeriodMs != 0) {
        // Tag 16 is (2 << 3) | 0, a varint; for example 1000 takes two varint bytes, so this field
        // costs 3 bytes in total.
        output.WriteRawTag(16);
        output.WriteInt32(ReadPeriodMs);
      }
      if (ReadTimeoutMs != 0) {
        output.WriteRawTag(24);
        // Negative Int32 values are sign-extended to a ten-byte varint, so a negative timeout
        // costs 11 bytes with its tag.
        output.WriteInt32(ReadTimeoutMs);
      }
      // An empty list writes nothing; otherwise every element gets its own tag 34 and length
      // prefix from the codec.
      readRules_.WriteTo(ref output, _repeated_readRules_codec);
      items_.WriteTo(ref output, _repeated_items_codec);
      // Unknown fields go last, after all known fields, in the form they were read.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // The sum must match InternalWriteTo byte for byte, because callers size buffers from it
      // before writing.
      int size = 0;
      if (base_ != null) {
        // The leading 1 is the single tag byte that each field number below 16 needs;
        // ComputeMessageSize already includes the length prefix.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Base);
      }
      if (ReadPeriodMs != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ReadPeriodMs);
      }
      if (ReadTimeoutMs != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ReadTimeoutMs);
      }
      // The codec counts the tag, length prefix and body of each element, and gives 0 for an empty
      // list.
      size += readRules_.CalculateSize(_repeated_readRules_codec);
      size += items_.CalculateSize(_repeated_items_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(OpcUaSnapshotConfigurationInfo other) {
      // Merging null is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // A present Base is merged into the existing one field by field, not swapped in, so values
      // already set here and not set in other survive.
      if (other.base_ != null) {
        if (base_ == null) {
          Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo();
        }
        Base.MergeFrom(other.Base);
      }
      // Only non-zero values overwrite, so merging a message whose period is 0 can never reset a
      // period that is already set.
      if (other.ReadPeriodMs != 0) {
        ReadPeriodMs = other.ReadPeriodMs;
      }
      if (other.ReadTimeoutMs != 0) {
        ReadTimeoutMs = other.ReadTimeoutMs;
      }
      // Repeated fields are appended: merging the same source twice leaves every rule and item in
      // the list twice.
      readRules_.Add(other.readRules_);
      items_.Add(other.items_);
      // Returns a set that may be new, so the result must be assigned back instead of relying on
      // in-place change.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage drives InternalMergeFrom; because it merges, parsing into a used instance
      // combines old and new data.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current nested message's length limit,
      // which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any tag not listed below, including a known field sent with an unexpected wire type,
            // is stored in the unknown set instead of raising an error.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A repeated occurrence of field 1 on the wire merges into the same Base instead of
            // replacing it, following protobuf merge rules.
            if (base_ == null) {
              Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo();
            }
            input.ReadMessage(Base);
            break;
          }
          case 16: {
            // For scalars, the last occurrence in the stream wins.
            ReadPeriodMs = input.ReadInt32();
            break;
          }
          case 24: {
            ReadTimeoutMs = input.ReadInt32();
            break;
          }
          case 34: {
            // Each occurrence of tag 34 parses one element and appends it; the relative order of
            // rules on the wire is kept.
            readRules_.AddEntriesFrom(ref input, _repeated_readRules_codec);
            break;
          }
          case 42: {
            // Items are appended in the order they appear on the wire, just as the rules are.
            items_.AddEntriesFrom(ref input, _repeated_items_codec);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Описание тэга OPC UA
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class OpcUaSnapshotItemDescriptorInfo : pb::IMessage<OpcUaSnapshotItemDescriptorInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Parsing starts from an empty descriptor, so all NullableString fields stay null unless their
    /// tag appears.
    /// </summary>
    private static readonly pb::MessageParser<OpcUaSnapshotItemDescriptorInfo> _parser = new pb::MessageParser<OpcUaSnapshotItemDescriptorInfo>(() => new OpcUaSnapshotItemDescriptorInfo());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<OpcUaSnapshotItemDescriptorInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index into the same reflection message list, one entry after the snapshot configuration;
      // it must match that descriptor.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[141]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Null until unknown tags arrive; preserved through clone, merge and write.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaSnapshotItemDescriptorInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaSnapshotItemDescriptorInfo(OpcUaSnapshotItemDescriptorInfo other) : this() {
      // Each NullableString and the Base are cloned separately, and a null reference stays null,
      // so the copy shares no sub-messages with the source.
      base_ = other.base_ != null ? other.base_.Clone() : null;
      nodeId_ = other.nodeId_ != null ? other.nodeId_.Clone() : null;
      nodeRoute_ = other.nodeRoute_ != null ? other.nodeRoute_.Clone() : null;
      fieldRoute_ = other.fieldRoute_ != null ? other.fieldRoute_.Clone() : null;
      indexRange_ = other.indexRange_ != null ? other.indexRange_.Clone() : null;
      indexRanges_ = other.indexRanges_.Clone();
      readRules_ = other.readRules_.Clone();
      isRuntimeOnly_ = other.isRuntimeOnly_;
      name_ = other.name_ != null ? other.name_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaSnapshotItemDescriptorInfo Clone() {
      return new OpcUaSnapshotItemDescriptorInfo(this);
    }

    /// <summary>Field number for the "base" field.</summary>
    public const int BaseFieldNumber = 1;
    /// <summary>
    /// Null means the base item data is absent from the wire.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfo base_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfo Base {
      get { return base_; }
      set {
        base_ = value;
      }
    }

    /// <summary>Field number for the "nodeId" field.</summary>
    public const int NodeIdFieldNumber = 2;
    /// <summary>
    /// A string held in a wrapper message: a null reference means "not set" and writes nothing,
    /// while any non-null wrapper is written under its tag.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString nodeId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString NodeId {
      get { return nodeId_; }
      set {
        nodeId_ = value;
      }
    }

    /// <summary>Field number for the "nodeRoute" field.</summary>
    public const int NodeRouteFieldNumber = 3;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString nodeRoute_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString NodeRoute {
      get { return nodeRoute_; }
      set {
        nodeRoute_ = value;
      }
    }

    /// <summary>Field number for the "fieldRoute" field.</summary>
    public const int FieldRouteFieldNumber = 4;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString fieldRoute_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString FieldRoute {
      get { return fieldRoute_; }
      set {
        fieldRoute_ = value;
      }
    }

    /// <summary>Field number for the "indexRange" field.</summary>
    public const int IndexRangeFieldNumber = 5;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString indexRange_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString IndexRange {
      get { return indexRange_; }
      set {
        indexRange_ = value;
      }
    }

    /// <summary>Field number for the "indexRanges" field.</summary>
    public const int IndexRangesFieldNumber = 6;
    /// <summary>
    /// Tag 50 is (6 &lt;&lt; 3) | 2; each index range is its own length-delimited wrapper message.
    /// </summary>
    private static readonly pb::FieldCodec<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString> _repeated_indexRanges_codec
        = pb::FieldCodec.ForMessage(50, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString.Parser);
    private readonly pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString> indexRanges_ = new pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString> IndexRanges {
      get { return indexRanges_; }
    }

    /// <summary>Field number for the "readRules" field.</summary>
    public const int ReadRulesFieldNumber = 7;
    /// <summary>
    /// The same rule type as in the snapshot configuration but under field 7, so tag 58 = (7
    /// &lt;&lt; 3) | 2; the two classes' codecs cannot be swapped.
    /// </summary>
    private static readonly pb::FieldCodec<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaReadRuleOneOf> _repeated_readRules_codec
        = pb::FieldCodec.ForMessage(58, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaReadRuleOneOf.Parser);
    private readonly pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaReadRuleOneOf> readRules_ = new pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaReadRuleOneOf>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaReadRuleOneOf> ReadRules {
      get { return readRules_; }
    }

    /// <summary>Field number for the "isRuntimeOnly" field.</summary>
    public const int IsRuntimeOnlyFieldNumber = 8;
    /// <summary>
    /// False is the default and is not written, so "false" and "absent" look the same to a
    /// receiver.
    /// </summary>
    private bool isRuntimeOnly_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsRuntimeOnly {
      get { return isRuntimeOnly_; }
      set {
        isRuntimeOnly_ = value;
      }
    }

    /// <summary>Field number for the "name" field.</summary>
    public const int NameFieldNumber = 9;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString name_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString Name {
      get { return name_; }
      set {
        name_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as OpcUaSnapshotItemDescriptorInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(OpcUaSnapshotItemDescriptorInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The five NullableString fields and Name use object.Equals, so an unset wrapper differs
      // from a set but empty one.
      if (!object.Equals(Base, other.Base)) return false;
      if (!object.Equals(NodeId, other.NodeId)) return false;
      if (!object.Equals(NodeRoute, other.NodeRoute)) return false;
      if (!object.Equals(FieldRoute, other.FieldRoute)) return false;
      if (!object.Equals(IndexRange, other.IndexRange)) return false;
      // Both lists compare element by element in order.
      if(!indexRanges_.Equals(other.indexRanges_)) return false;
      if(!readRules_.Equals(other.readRules_)) return false;
      if (IsRuntimeOnly != other.IsRuntimeOnly) return false;
      if (!object.Equals(Name, other.Name)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Mirrors Equals: each present wrapper and the two lists are XORed in, and unknown fields
      // are included at the end.
      if (base_ != null) hash ^= Base.GetHashCode();
      if (nodeId_ != null) hash ^= NodeId.GetHashCode();
      if (nodeRoute_ != null) hash ^= NodeRoute.GetHashCode();
      if (fieldRoute_ != null) hash ^= FieldRoute.GetHashCode();
      if (indexRange_ != null) hash ^= IndexRange.GetHashCode();
      hash ^= indexRanges_.GetHashCode();
      hash ^= readRules_.GetHashCode();
      // Only true contributes, which matches the wire rule that false is not written.
      if (IsRuntimeOnly != false) hash ^= IsRuntimeOnly.GetHashCode();
      if (name_ != null) hash ^= Name.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (base_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Base);
      }
      if (nodeId_ != null) {
        // Tags 18, 26, 34 and 42 are fields 2 to 5, all length-delimited; here 34 and 42 mean
        // fieldRoute and indexRange, not the lists they stand for in the configuration class.
        output.WriteRawTag(18);
        output.WriteMessage(NodeId);
      }
      if (nodeRoute_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(NodeRoute);
      }
      if (fieldRoute_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(FieldRoute);
      }
      if (indexRange_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(IndexRange);
      }
      // The repeated fields 6 and 7 are written between the single wrappers and the bool so that
      // output keeps ascending field-number order.
      indexRanges_.WriteTo(ref output, _repeated_indexRanges_codec);
      readRules_.WriteTo(ref output, _repeated_readRules_codec);
      if (IsRuntimeOnly != false) {
        // Tag 64 is (8 << 3) | 0, a varint holding 1 for true.
        output.WriteRawTag(64);
        output.WriteBool(IsRuntimeOnly);
      }
      if (name_ != null) {
        // Tag 74 is (9 << 3) | 2, the highest field number in this message and still a one-byte
        // tag.
        output.WriteRawTag(74);
        output.WriteMessage(Name);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // Every per-field term here must match a branch of InternalWriteTo; adding a field means
      // updating both places together.
      if (base_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Base);
      }
      if (nodeId_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(NodeId);
      }
      if (nodeRoute_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(NodeRoute);
      }
      if (fieldRoute_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(FieldRoute);
      }
      if (indexRange_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(IndexRange);
      }
      size += indexRanges_.CalculateSize(_repeated_indexRanges_codec);
      size += readRules_.CalculateSize(_repeated_readRules_codec);
      if (IsRuntimeOnly != false) {
        // A bool always takes one tag byte plus one varint byte, so a true flag adds exactly 2.
        size += 1 + 1;
      }
      if (name_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Name);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(OpcUaSnapshotItemDescriptorInfo other) {
      if (other == null) {
        return;
      }
      // Each present wrapper in other is merged into an existing or newly created wrapper here;
      // absent wrappers in other leave this side untouched.
      if (other.base_ != null) {
        if (base_ == null) {
          Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfo();
        }
        Base.MergeFrom(other.Base);
      }
      if (other.nodeId_ != null) {
        if (nodeId_ == null) {
          NodeId = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        NodeId.MergeFrom(other.NodeId);
      }
      if (other.nodeRoute_ != null) {
        if (nodeRoute_ == null) {
          NodeRoute = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        NodeRoute.MergeFrom(other.NodeRoute);
      }
      if (other.fieldRoute_ != null) {
        if (fieldRoute_ == null) {
          FieldRoute = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        FieldRoute.MergeFrom(other.FieldRoute);
      }
      if (other.indexRange_ != null) {
        if (indexRange_ == null) {
          IndexRange = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        IndexRange.MergeFrom(other.IndexRange);
      }
      // Both lists are appended, so merging duplicates entries rather than de-duplicating them.
      indexRanges_.Add(other.indexRanges_);
      readRules_.Add(other.readRules_);
      // Merging false never clears a true flag already set on this instance.
      if (other.IsRuntimeOnly != false) {
        IsRuntimeOnly = other.IsRuntimeOnly;
      }
      if (other.name_ != null) {
        if (name_ == null) {
          Name = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        Name.MergeFrom(other.Name);
      }
      // Reassigned because the merge may return a new set object.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Shares the InternalMergeFrom path with Parser, so both behave identically.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Tags for fields this type does not declare are kept for re-serialization instead of
            // failing the parse.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            if (base_ == null) {
              Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfo();
            }
            input.ReadMessage(Base);
            break;
          }
          // If tag 18 occurs more than once, each later occurrence merges into the same NodeId
          // wrapper.
          case 18: {
            if (nodeId_ == null) {
              NodeId = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(NodeId);
            break;
          }
          case 26: {
            if (nodeRoute_ == null) {
              NodeRoute = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(NodeRoute);
            break;
          }
          case 34: {
            if (fieldRoute_ == null) {
              FieldRoute = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(FieldRoute);
            break;
          }
          case 42: {
            if (indexRange_ == null) {
              IndexRange = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(IndexRange);
            break;
          }
          case 50: {
            // Each tag 50 adds one index range, kept in wire order.
            indexRanges_.AddEntriesFrom(ref input, _repeated_indexRanges_codec);
            break;
          }
          case 58: {
            // Each tag 58 adds one rule; in this message rules come from field 7, not field 4.
            readRules_.AddEntriesFrom(ref input, _repeated_readRules_codec);
            break;
          }
          case 64: {
            // The last occurrence wins if the flag appears more than once.
            IsRuntimeOnly = input.ReadBool();
            break;
          }
          case 74: {
            // Allocates the wrapper on the first tag 74 and merges later occurrences into it.
            if (name_ == null) {
              Name = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(Name);
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
