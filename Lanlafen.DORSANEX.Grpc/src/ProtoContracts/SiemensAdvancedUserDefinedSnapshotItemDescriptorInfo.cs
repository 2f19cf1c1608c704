/*
 * Defines two protobuf message types: one describes a snapshot item, and the other describes a
 * driver structure that holds a list of available items and a delimiter. Each class reads and
 * writes its fields in the protobuf wire format, and InternalWriteTo, CalculateSize and
 * InternalMergeFrom have to agree field by field on tags and encoding. A nested message is written
 * with a length prefix that comes from its own CalculateSize, so size and write must stay
 * consistent. The copy constructor, Equals, GetHashCode and MergeFrom all walk the same set of
 * fields, so a field added to one of them must be added to each.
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
  /// Siemens advanced user defined snapshot item descriptor
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo : pb::IMessage<SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The parser builds an empty instance through the lambda and then fills it from input; it is
    /// static, so Parser returns the same parser object on every call.
    /// </summary>
    private static readonly pb::MessageParser<SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo> _parser = new pb::MessageParser<SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo>(() => new SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo());
    /// <summary>
    /// Holds fields read from input whose tags this class does not recognise. It stays null until
    /// one is seen. It is written back out and takes part in Equals, so unrecognised data survives
    /// a read-then-write round trip.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The message type is found by its position in the MessageTypes list of the shared
      // descriptor, so this index must stay in step with the order of messages in the contract
      // definition.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[175]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo(SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo other) : this() {
      // Each nested message is cloned rather than shared, so editing a nested part of the copy
      // leaves the source untouched; a null part stays null in the copy.
      base_ = other.base_ != null ? other.base_.Clone() : null;
      // The enum is a value type, so plain assignment already gives the copy an independent value.
      valueType_ = other.valueType_;
      service_ = other.service_ != null ? other.service_.Clone() : null;
      topic_ = other.topic_ != null ? other.topic_.Clone() : null;
      item_ = other.item_ != null ? other.item_.Clone() : null;
      // Unknown fields are cloned too, so the copy keeps any unrecognised data the source was
      // parsed with.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo Clone() {
      return new SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo(this);
    }

    /// <summary>Field number for the "Base" field.</summary>
    public const int BaseFieldNumber = 1;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfo base_;
    ///<summary>
    /// Base
    ///</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfo Base {
      get { return base_; }
      set {
        base_ = value;
      }
    }

    /// <summary>Field number for the "ValueType" field.</summary>
    public const int ValueTypeFieldNumber = 2;
    /// <summary>
    /// Zero is the default and counts as absent: it is not written, not hashed, and cannot
    /// overwrite another value in MergeFrom.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemValueTypeEnum valueType_ = 0;
    ///<summary>
    /// ValueType
    ///</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemValueTypeEnum ValueType {
      get { return valueType_; }
      set {
        valueType_ = value;
      }
    }

    /// <summary>Field number for the "Service" field.</summary>
    public const int ServiceFieldNumber = 3;
    /// <summary>
    /// A null nested message means the field is absent; the field is then left out of the output
    /// and skipped by hashing and merging.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString service_;
    ///<summary>
    /// Service
    ///</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString Service {
      get { return service_; }
      set {
        service_ = value;
      }
    }

    /// <summary>Field number for the "Topic" field.</summary>
    public const int TopicFieldNumber = 4;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString topic_;
    ///<summary>
    /// Topic
    ///</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString Topic {
      get { return topic_; }
      set {
        topic_ = value;
      }
    }

    /// <summary>Field number for the "Item" field.</summary>
    public const int ItemFieldNumber = 5;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString item_;
    ///<summary>
    /// Item
    ///</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString Item {
      get { return item_; }
      set {
        item_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals accepts nulls on either side and otherwise uses the nested message's own
      // Equals. Two absent fields therefore compare equal, and an absent field never equals a
      // present one.
      if (!object.Equals(Base, other.Base)) return false;
      if (ValueType != other.ValueType) return false;
      if (!object.Equals(Service, other.Service)) return false;
      if (!object.Equals(Topic, other.Topic)) return false;
      if (!object.Equals(Item, other.Item)) return false;
      // Unrecognised fields take part in equality, so two messages with identical known fields but
      // different unknown data are not equal.
      if (!Equals(_unknownFields, other._unknownFields)) {
        return false;
      }
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each present field. Absent nested messages and a zero enum are
      // skipped, in line with how Equals treats them, so equal messages produce the same hash.
      int hash = 1;
      if (base_ != null) hash ^= Base.GetHashCode();
      if (ValueType != 0) hash ^= ValueType.GetHashCode();
      if (service_ != null) hash ^= Service.GetHashCode();
      if (topic_ != null) hash ^= Topic.GetHashCode();
      if (item_ != null) hash ^= Item.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as diagnostic JSON; DebuggerDisplay on the class shows this same text.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to the buffer-based InternalWriteTo below, which does the field-by-field work.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag byte is (field number << 3) | wire type. Field 1 with length-delimited type 2
      // gives 8 + 2 = 10, and the enum in field 2 as a varint gives 16. Fields 3, 4 and 5 give 26,
      // 34 and 42, and these values must match the cases in InternalMergeFrom.
      if (base_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Base);
      }
      if (ValueType != 0) {
        output.WriteRawTag(16);
        output.WriteEnum((int) ValueType);
      }
      if (service_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(Service);
      }
      if (topic_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(Topic);
      }
      if (item_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(Item);
      }
      // Unknown fields are appended after all known fields, in the order they were read.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Each present field costs one tag byte, because field numbers 1 to 15 encode their tag in a
      // single byte, plus its payload. ComputeMessageSize includes the length prefix, so an empty
      // nested message adds 1 + 1 = 2 bytes.
      int size = 0;
      if (base_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Base);
      }
      if (ValueType != 0) {
        // The enum is sized as a varint of its int value; since zero is skipped, the smallest enum
        // field costs 1 + 1 = 2 bytes.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ValueType);
      }
      if (service_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Service);
      }
      if (topic_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Topic);
      }
      if (item_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Item);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo other) {
      // A null source leaves this message unchanged instead of throwing.
      if (other == null) {
        return;
      }
      // A nested message is merged recursively into the existing one, which is first created empty
      // if needed, rather than replaced. Fields already set here survive unless the other message
      // sets them too.
      if (other.base_ != null) {
        if (base_ == null) {
          Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfo();
        }
        Base.MergeFrom(other.Base);
      }
      // Only a non-zero value overwrites, so a merge can never reset ValueType back to zero.
      if (other.ValueType != 0) {
        ValueType = other.ValueType;
      }
      if (other.service_ != null) {
        if (service_ == null) {
          Service = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        Service.MergeFrom(other.Service);
      }
      if (other.topic_ != null) {
        if (topic_ == null) {
          Topic = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        Topic.MergeFrom(other.Topic);
      }
      if (other.item_ != null) {
        if (item_ == null) {
          Item = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        Item.MergeFrom(other.Item);
      }
      // Unknown fields from both messages are combined, so neither side's unrecognised data is
      // lost.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Hands off to InternalMergeFrom below; reading merges into the current contents rather than
      // clearing them first.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 once the input is exhausted, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // The switch matches whole tags, so a known field number that arrives with an
            // unexpected wire type also lands here and is kept as unknown data.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If field 1 appears more than once, the later occurrence merges into the existing
            // Base instead of replacing it.
            if (base_ == null) {
              Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfo();
            }
            input.ReadMessage(Base);
            break;
          }
          case 16: {
            // ReadEnum's int is cast without a range check, so a number that has no named member
            // is still stored as is.
            ValueType = (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemValueTypeEnum) input.ReadEnum();
            break;
          }
          case 26: {
            if (service_ == null) {
              Service = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(Service);
            break;
          }
          case 34: {
            if (topic_ == null) {
              Topic = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(Topic);
            break;
          }
          case 42: {
            if (item_ == null) {
              Item = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(Item);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Siemens driver structure
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class SiemensDriverStructureInfo : pb::IMessage<SiemensDriverStructureInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Same pattern as the parser above: a shared static parser that fills a fresh empty instance.
    /// </summary>
    private static readonly pb::MessageParser<SiemensDriverStructureInfo> _parser = new pb::MessageParser<SiemensDriverStructureInfo>(() => new SiemensDriverStructureInfo());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SiemensDriverStructureInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looked up by position in the shared descriptor's MessageTypes list, the entry right after
      // the previous class's; the order must match the contract definition.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[176]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SiemensDriverStructureInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SiemensDriverStructureInfo(SiemensDriverStructureInfo other) : this() {
      base_ = other.base_ != null ? other.base_.Clone() : null;
      // The list is cloned so the copy owns its own list instance; no null check is needed because
      // items_ is readonly and created with the object.
      items_ = other.items_.Clone();
      delimiter_ = other.delimiter_ != null ? other.delimiter_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SiemensDriverStructureInfo Clone() {
      return new SiemensDriverStructureInfo(this);
    }

    /// <summary>Field number for the "Base" field.</summary>
    public const int BaseFieldNumber = 1;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo base_;
    ///<summary>
    /// Base
    ///</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo Base {
      get { return base_; }
      set {
        base_ = value;
      }
    }

    /// <summary>Field number for the "Items" field.</summary>
    public const int ItemsFieldNumber = 2;
    /// <summary>
    /// Codec for list entries. It uses tag 18, which is field 2 with length-delimited type (2
    /// &lt;&lt; 3 | 2). Writing, sizing and parsing all use this one codec, so they agree on the
    /// encoding.
    /// </summary>
    private static readonly pb::FieldCodec<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensSnapshotAvailableItemInfo> _repeated_items_codec
        = pb::FieldCodec.ForMessage(18, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensSnapshotAvailableItemInfo.Parser);
    /// <summary>
    /// Readonly and created up front, and Items has no setter, so the list is never null. Callers
    /// change its contents instead of replacing it.
    /// </summary>
    private readonly pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensSnapshotAvailableItemInfo> items_ = new pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensSnapshotAvailableItemInfo>();
    ///<summary>
    /// Items
    ///</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensSnapshotAvailableItemInfo> Items {
      get { return items_; }
    }

    /// <summary>Field number for the "Delimiter" field.</summary>
    public const int DelimiterFieldNumber = 3;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString delimiter_;
    ///<summary>
    /// Delimiter
    ///</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString Delimiter {
      get { return delimiter_; }
      set {
        delimiter_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SiemensDriverStructureInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SiemensDriverStructureInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Base, other.Base)) return false;
      // RepeatedField.Equals compares the entries pairwise in order, so the same items in a
      // different order make the messages unequal.
      if(!items_.Equals(other.items_)) return false;
      if (!object.Equals(Delimiter, other.Delimiter)) return false;
      if (!Equals(_unknownFields, other._unknownFields)) {
        return false;
      }
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (base_ != null) hash ^= Base.GetHashCode();
      // The list is hashed unconditionally because it is never null; an empty list still
      // contributes its own hash.
      hash ^= items_.GetHashCode();
      if (delimiter_ != null) hash ^= Delimiter.GetHashCode();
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
      // Writes one tagged, length-prefixed record per entry; an empty list writes nothing.
      items_.WriteTo(ref output, _repeated_items_codec);
      if (delimiter_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(Delimiter);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (base_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Base);
      }
      // The list computes its size with the same codec, adding one tag byte plus the
      // length-prefixed size for each entry.
      size += items_.CalculateSize(_repeated_items_codec);
      if (delimiter_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Delimiter);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SiemensDriverStructureInfo other) {
      if (other == null) {
        return;
      }
      if (other.base_ != null) {
        if (base_ == null) {
          Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo();
        }
        Base.MergeFrom(other.Base);
      }
      // Entries are appended, not replaced: merging a source with 2 items into a message with 3
      // gives 5 items.
      items_.Add(other.items_);
      if (other.delimiter_ != null) {
        if (delimiter_ == null) {
          Delimiter = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        Delimiter.MergeFrom(other.Delimiter);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            if (base_ == null) {
              Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo();
            }
            input.ReadMessage(Base);
            break;
          }
          case 18: {
            // Each tag-18 record read from the input adds entries to the end of the list, so the
            // list keeps the order of the input.
            items_.AddEntriesFrom(ref input, _repeated_items_codec);
            break;
          }
          case 26: {
            if (delimiter_ == null) {
              Delimiter = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(Delimiter);
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
