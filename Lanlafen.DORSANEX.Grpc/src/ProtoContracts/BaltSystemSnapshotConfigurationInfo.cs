/*
 * Defines two protobuf message classes for snapshot read settings; both carry a
 * SnapshotConfigurationBaseInfo, a list of SnapshotItemDescriptorInfoOneOf entries and a
 * ReadPeriod Duration. The first class adds an int32 ProcessNumber, and the second adds a
 * ReadTimeout Duration. In each class, WriteTo and MergeFrom(CodedInputStream) pass the stream to
 * the Google.Protobuf library, which calls back into InternalWriteTo and InternalMergeFrom to emit
 * or consume the binary wire format tag by tag. CalculateSize must count exactly the bytes
 * InternalWriteTo emits, so a new field has to be added to both of them and to MergeFrom(other),
 * Equals, GetHashCode and the copy constructor. Fields at their default (null message, zero
 * integer, empty list) are left off the wire, and unrecognised tags are kept in _unknownFields and
 * written back out.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

#pragma warning disable CS8600
#pragma warning disable CS8602
#pragma warning disable CS8603

namespace Lanlafen.DORSANEX.Grpc.ProtoContracts {

  #region Messages

  /// <summary>
  /// Message holding the base settings, the item list, the read period and ProcessNumber; its
  /// fields are numbered 1 to 4 and are read and written in that order.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class BaltSystemSnapshotConfigurationInfo : pb::IMessage<BaltSystemSnapshotConfigurationInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One shared parser per class; its factory gives each parse a fresh empty instance, which
    /// InternalMergeFrom then fills.
    /// </summary>
    private static readonly pb::MessageParser<BaltSystemSnapshotConfigurationInfo> _parser = new pb::MessageParser<BaltSystemSnapshotConfigurationInfo>(() => new BaltSystemSnapshotConfigurationInfo());
    /// <summary>
    /// Stays null until a tag outside fields 1 to 4 is read or merged in; Clone, Equals,
    /// GetHashCode, CalculateSize and InternalWriteTo all accept the null case.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<BaltSystemSnapshotConfigurationInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The index selects this message's entry from the message list of the file-level descriptor,
      // so it has to follow the message's position there.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[7]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BaltSystemSnapshotConfigurationInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BaltSystemSnapshotConfigurationInfo(BaltSystemSnapshotConfigurationInfo other) : this() {
      // Deep copy: each nested message is cloned, so changing the copy's Base or ReadPeriod leaves
      // the source unchanged; a null stays null.
      base_ = other.base_ != null ? other.base_.Clone() : null;
      items_ = other.items_.Clone();
      readPeriod_ = other.readPeriod_ != null ? other.readPeriod_.Clone() : null;
      processNumber_ = other.processNumber_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BaltSystemSnapshotConfigurationInfo Clone() {
      return new BaltSystemSnapshotConfigurationInfo(this);
    }

    /// <summary>Field number for the "base" field.</summary>
    public const int BaseFieldNumber = 1;
    /// <summary>
    /// Null means "not set", and nothing is written for field 1 in that case; InternalMergeFrom
    /// creates it when tag 10 appears.
    /// </summary>
    private SnapshotConfigurationBaseInfo base_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SnapshotConfigurationBaseInfo Base {
      get { return base_; }
      set {
        base_ = value;
      }
    }

    /// <summary>Field number for the "items" field.</summary>
    public const int ItemsFieldNumber = 2;
    /// <summary>
    /// 18 is the tag for field 2 with the length-delimited wire type ((2 &lt;&lt; 3) | 2); the
    /// codec writes it before every element.
    /// </summary>
    private static readonly pb::FieldCodec<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf> _repeated_items_codec
        = pb::FieldCodec.ForMessage(18, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf.Parser);
    /// <summary>
    /// Readonly and exposed without a setter, so callers change the list in place and it is never
    /// null.
    /// </summary>
    private readonly pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf> items_ = new pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf> Items {
      get { return items_; }
    }

    /// <summary>Field number for the "read_period" field.</summary>
    public const int ReadPeriodFieldNumber = 3;
    /// <summary>
    /// Null means "not set"; a Duration that is present but zero is still written because the
    /// presence check is on null, not on value.
    /// </summary>
    private global::Google.Protobuf.WellKnownTypes.Duration readPeriod_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.WellKnownTypes.Duration ReadPeriod {
      get { return readPeriod_; }
      set {
        readPeriod_ = value;
      }
    }

    /// <summary>Field number for the "process_number" field.</summary>
    public const int ProcessNumberFieldNumber = 4;
    /// <summary>
    /// Zero is the proto3 default, so a zero ProcessNumber is not written, not hashed and not
    /// copied by MergeFrom(other), and a reader cannot tell it apart from "never set".
    /// </summary>
    private int processNumber_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int ProcessNumber {
      get { return processNumber_; }
      set {
        processNumber_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as BaltSystemSnapshotConfigurationInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(BaltSystemSnapshotConfigurationInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Nested messages are compared by value through their own Equals, and two nulls compare
      // equal.
      if (!object.Equals(Base, other.Base)) return false;
      // The list comparison is element by element and order-sensitive, so the same items in a
      // different order make the messages unequal.
      if(!items_.Equals(other.items_)) return false;
      if (!object.Equals(ReadPeriod, other.ReadPeriod)) return false;
      if (ProcessNumber != other.ProcessNumber) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Fields are combined with XOR, starting from 1; skipping null and zero fields keeps the
      // result consistent with Equals.
      int hash = 1;
      if (base_ != null) hash ^= Base.GetHashCode();
      hash ^= items_.GetHashCode();
      if (readPeriod_ != null) hash ^= ReadPeriod.GetHashCode();
      if (ProcessNumber != 0) hash ^= ProcessNumber.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Gives a JSON-like text that also includes fields at their default value, which makes it
      // useful for debugging but not for exchanging data.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // The library wraps the stream in a WriteContext and calls InternalWriteTo below, so there
      // is one serialization path for streams and buffers.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 10 is field 1, length-delimited; WriteMessage writes the length prefix, then the
      // nested bytes.
      if (base_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Base);
      }
      // Writes nothing when the list is empty; otherwise each element gets its own tag 18 and
      // length prefix.
      items_.WriteTo(ref output, _repeated_items_codec);
      if (readPeriod_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(ReadPeriod);
      }
      if (ProcessNumber != 0) {
        // Tag 32 is field 4 with the varint wire type ((4 << 3) | 0); a negative value takes the
        // full ten-byte varint.
        output.WriteRawTag(32);
        output.WriteInt32(ProcessNumber);
      }
      // Unknown fields go last, so tags this class cannot decode survive a read-then-write round
      // trip.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (base_ != null) {
        // Every tag used here is below 128 and so fits in one varint byte, which is the 1 added;
        // ComputeMessageSize adds the length prefix and the body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Base);
      }
      size += items_.CalculateSize(_repeated_items_codec);
      if (readPeriod_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ReadPeriod);
      }
      if (ProcessNumber != 0) {
        // ComputeInt32Size mirrors WriteInt32: for example 5 takes 1 byte (total 2 with its tag)
        // and -1 takes 10 bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ProcessNumber);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(BaltSystemSnapshotConfigurationInfo other) {
      if (other == null) {
        return;
      }
      // Nested messages are merged field by field rather than replaced, so fields set only on this
      // side keep their values.
      if (other.base_ != null) {
        if (base_ == null) {
          Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo();
        }
        Base.MergeFrom(other.Base);
      }
      // The other list's items are appended after the existing ones, not swapped in, so merging a
      // message into itself doubles the list.
      items_.Add(other.items_);
      if (other.readPeriod_ != null) {
        if (readPeriod_ == null) {
          ReadPeriod = new global::Google.Protobuf.WellKnownTypes.Duration();
        }
        ReadPeriod.MergeFrom(other.ReadPeriod);
      }
      // Only a nonzero value overwrites; merging a message whose ProcessNumber is 0 keeps the
      // current value.
      if (other.ProcessNumber != 0) {
        ProcessNumber = other.ProcessNumber;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage reads until the end of the stream or the current length limit and calls
      // InternalMergeFrom; fields already set are merged, not cleared.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or the current limit, which ends the loop; a
      // field may appear many times and in any order.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any other tag, including a known field number sent with an unexpected wire type, is
            // stored raw in _unknownFields instead of causing a failure.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If tag 10 appears more than once, the second occurrence is merged into the Base
            // built by the first instead of replacing it.
            if (base_ == null) {
              Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo();
            }
            input.ReadMessage(Base);
            break;
          }
          case 18: {
            // Each occurrence of tag 18 adds one parsed item to the end of the list, so the wire
            // order becomes the list order.
            items_.AddEntriesFrom(ref input, _repeated_items_codec);
            break;
          }
          case 26: {
            if (readPeriod_ == null) {
              ReadPeriod = new global::Google.Protobuf.WellKnownTypes.Duration();
            }
            input.ReadMessage(ReadPeriod);
            break;
          }
          case 32: {
            // If field 4 is repeated, the last value read wins; a zero on the wire does set
            // ProcessNumber to 0 here, unlike in MergeFrom(other).
            ProcessNumber = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  ///  настройки чтения данных Хайденхайн
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class HeidenhainDataSnapshotConfigurationInfo : pb::IMessage<HeidenhainDataSnapshotConfigurationInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Message with the same base settings and item list but a ReadTimeout instead of
    /// ProcessNumber; the numbering differs, since items here are field 4 and the durations are
    /// fields 2 and 3.
    /// </summary>
    private static readonly pb::MessageParser<HeidenhainDataSnapshotConfigurationInfo> _parser = new pb::MessageParser<HeidenhainDataSnapshotConfigurationInfo>(() => new HeidenhainDataSnapshotConfigurationInfo());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<HeidenhainDataSnapshotConfigurationInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Like the first class, this index has to match the message's position in the file-level
      // descriptor list.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[79]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public HeidenhainDataSnapshotConfigurationInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public HeidenhainDataSnapshotConfigurationInfo(HeidenhainDataSnapshotConfigurationInfo other) : this() {
      // Deep copy, as in the first class: both Durations and Base are cloned when present, and the
      // list is cloned with its elements.
      base_ = other.base_ != null ? other.base_.Clone() : null;
      readPeriod_ = other.readPeriod_ != null ? other.readPeriod_.Clone() : null;
      readTimeout_ = other.readTimeout_ != null ? other.readTimeout_.Clone() : null;
      items_ = other.items_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public HeidenhainDataSnapshotConfigurationInfo Clone() {
      return new HeidenhainDataSnapshotConfigurationInfo(this);
    }

    /// <summary>Field number for the "base" field.</summary>
    public const int BaseFieldNumber = 1;
    private SnapshotConfigurationBaseInfo base_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SnapshotConfigurationBaseInfo Base {
      get { return base_; }
      set {
        base_ = value;
      }
    }

    /// <summary>Field number for the "read_period" field.</summary>
    public const int ReadPeriodFieldNumber = 2;
    /// <summary>
    /// Field 2 here, tag 18; because of this, tag 18 means a Duration in this class but an item in
    /// the first class.
    /// </summary>
    private global::Google.Protobuf.WellKnownTypes.Duration readPeriod_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.WellKnownTypes.Duration ReadPeriod {
      get { return readPeriod_; }
      set {
        readPeriod_ = value;
      }
    }

    /// <summary>Field number for the "read_timeout" field.</summary>
    public const int ReadTimeoutFieldNumber = 3;
    /// <summary>
    /// Same presence rule as ReadPeriod: null is "not set", and a zero Duration that is present is
    /// still sent.
    /// </summary>
    private global::Google.Protobuf.WellKnownTypes.Duration readTimeout_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.WellKnownTypes.Duration ReadTimeout {
      get { return readTimeout_; }
      set {
        readTimeout_ = value;
      }
    }

    /// <summary>Field number for the "items" field.</summary>
    public const int ItemsFieldNumber = 4;
    /// <summary>
    /// 34 is the tag for field 4, length-delimited ((4 &lt;&lt; 3) | 2); it must match case 34 in
    /// InternalMergeFrom.
    /// </summary>
    private static readonly pb::FieldCodec<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf> _repeated_items_codec
        = pb::FieldCodec.ForMessage(34, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf.Parser);
    private readonly pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf> items_ = new pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf> Items {
      get { return items_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as HeidenhainDataSnapshotConfigurationInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(HeidenhainDataSnapshotConfigurationInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Base, other.Base)) return false;
      if (!object.Equals(ReadPeriod, other.ReadPeriod)) return false;
      if (!object.Equals(ReadTimeout, other.ReadTimeout)) return false;
      // Items are compared last here, but the order of the checks does not change the result, only
      // which difference is found first.
      if(!items_.Equals(other.items_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (base_ != null) hash ^= Base.GetHashCode();
      if (readPeriod_ != null) hash ^= ReadPeriod.GetHashCode();
      if (readTimeout_ != null) hash ^= ReadTimeout.GetHashCode();
      // The list hash is always included; an empty list adds a fixed contribution, so this part
      // never depends on a null check.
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
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are emitted in field-number order 1, 2, 3, 4, which places the item list after both
      // Durations.
      if (base_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Base);
      }
      if (readPeriod_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(ReadPeriod);
      }
      if (readTimeout_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(ReadTimeout);
      }
      // Writes nothing when the list is empty; otherwise each element gets tag 34 and a length
      // prefix.
      items_.WriteTo(ref output, _repeated_items_codec);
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
      if (readPeriod_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ReadPeriod);
      }
      if (readTimeout_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ReadTimeout);
      }
      // The list size adds one tag byte and a length prefix for each element, and matches what the
      // list write above emits.
      size += items_.CalculateSize(_repeated_items_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(HeidenhainDataSnapshotConfigurationInfo other) {
      if (other == null) {
        return;
      }
      // Both Durations and Base are merged into existing instances, which are created first if
      // they are null.
      if (other.base_ != null) {
        if (base_ == null) {
          Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo();
        }
        Base.MergeFrom(other.Base);
      }
      if (other.readPeriod_ != null) {
        if (readPeriod_ == null) {
          ReadPeriod = new global::Google.Protobuf.WellKnownTypes.Duration();
        }
        ReadPeriod.MergeFrom(other.ReadPeriod);
      }
      if (other.readTimeout_ != null) {
        if (readTimeout_ == null) {
          ReadTimeout = new global::Google.Protobuf.WellKnownTypes.Duration();
        }
        ReadTimeout.MergeFrom(other.ReadTimeout);
      }
      // Appends the other list, as in the first class; there is no scalar field here, so no zero
      // check is needed.
      items_.Add(other.items_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // The same tag loop as the first class, but with this class's numbering: 10 is Base, 18 is
      // ReadPeriod, 26 is ReadTimeout and 34 is items.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            if (base_ == null) {
              Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo();
            }
            input.ReadMessage(Base);
            break;
          }
          case 18: {
            // Repeated tag 18 occurrences merge into one ReadPeriod instead of replacing it.
            if (readPeriod_ == null) {
              ReadPeriod = new global::Google.Protobuf.WellKnownTypes.Duration();
            }
            input.ReadMessage(ReadPeriod);
            break;
          }
          case 26: {
            if (readTimeout_ == null) {
              ReadTimeout = new global::Google.Protobuf.WellKnownTypes.Duration();
            }
            input.ReadMessage(ReadTimeout);
            break;
          }
          case 34: {
            // Each tag 34 appends one item, so items may be interleaved with the other fields on
            // the wire and still collect in order.
            items_.AddEntriesFrom(ref input, _repeated_items_codec);
            break;
          }
        }
      }
    }
  }
  #endregion
}

#endregion Designer generated code
