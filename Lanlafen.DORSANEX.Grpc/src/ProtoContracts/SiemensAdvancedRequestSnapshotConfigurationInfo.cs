/*
 * Holds an advanced snapshot configuration as a protobuf message. It carries a nested
 * SnapshotConfigurationBaseInfo, a read period and a read timeout as protobuf Duration values, and
 * a repeated list of SnapshotItemDescriptorInfoOneOf items. Callers fill the properties,
 * InternalWriteTo emits known fields in number order followed by preserved unknown fields,
 * CalculateSize must give the same byte count, and InternalMergeFrom parses tags back into the
 * same fields. The items list lives as long as the object and is edited in place, and both merging
 * and parsing append to it rather than replace it.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Lanlafen.DORSANEX.Grpc.ProtoContracts {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class SiemensAdvancedRequestSnapshotConfigurationInfo : pb::IMessage<SiemensAdvancedRequestSnapshotConfigurationInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One shared parser; each parse starts from a fresh empty instance.
    /// </summary>
    private static readonly pb::MessageParser<SiemensAdvancedRequestSnapshotConfigurationInfo> _parser = new pb::MessageParser<SiemensAdvancedRequestSnapshotConfigurationInfo>(() => new SiemensAdvancedRequestSnapshotConfigurationInfo());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SiemensAdvancedRequestSnapshotConfigurationInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Picks the descriptor by its position in ContractsReflection's message list, so the index
      // must follow that list's order.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[172]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SiemensAdvancedRequestSnapshotConfigurationInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SiemensAdvancedRequestSnapshotConfigurationInfo(SiemensAdvancedRequestSnapshotConfigurationInfo other) : this() {
      // The nested base and both durations are cloned when present. items_.Clone() gives a
      // separate list, so adding to or removing from the copy's Items leaves the source's list
      // alone.
      base_ = other.base_ != null ? other.base_.Clone() : null;
      readPeriod_ = other.readPeriod_ != null ? other.readPeriod_.Clone() : null;
      readTimeout_ = other.readTimeout_ != null ? other.readTimeout_.Clone() : null;
      items_ = other.items_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SiemensAdvancedRequestSnapshotConfigurationInfo Clone() {
      return new SiemensAdvancedRequestSnapshotConfigurationInfo(this);
    }

    /// <summary>Field number for the "base" field.</summary>
    public const int BaseFieldNumber = 1;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo base_;

    /// <summary>Field number for the "readPeriod" field.</summary>
    public const int ReadPeriodFieldNumber = 2;
    /// <summary>
    /// Null means no read period was given; a non-null Duration is written even when it holds zero.
    /// </summary>
    private global::Google.Protobuf.WellKnownTypes.Duration readPeriod_;

    /// <summary>Field number for the "readTimeout" field.</summary>
    public const int ReadTimeoutFieldNumber = 3;
    private global::Google.Protobuf.WellKnownTypes.Duration readTimeout_;

    /// <summary>Field number for the "items" field.</summary>
    public const int ItemsFieldNumber = 4;
    /// <summary>
    /// Codec for the items: tag 34 is field 4 with the length-delimited wire type ((4 &lt;&lt; 3) |
    /// 2), and each item is parsed with SnapshotItemDescriptorInfoOneOf.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf> _repeated_items_codec
        = pb::FieldCodec.ForMessage(34, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf.Parser);
    /// <summary>
    /// Readonly and never null. Items has no setter, so callers change the list's contents rather
    /// than swapping the list.
    /// </summary>
    private readonly pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf> items_ = new pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf>();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SnapshotConfigurationBaseInfo Base {
      get { return base_; }
      set {
        base_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.WellKnownTypes.Duration ReadPeriod {
      get { return readPeriod_; }
      set {
        readPeriod_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.WellKnownTypes.Duration ReadTimeout {
      get { return readTimeout_; }
      set {
        readTimeout_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf> Items {
      get { return items_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // A null or differently typed object becomes null through the cast and compares as not
      // equal.
      return Equals(other as SiemensAdvancedRequestSnapshotConfigurationInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SiemensAdvancedRequestSnapshotConfigurationInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Nested messages and durations are compared by value; two nulls count as equal.
      if (!object.Equals(Base, other.Base)) return false;
      if (!object.Equals(ReadPeriod, other.ReadPeriod)) return false;
      if (!object.Equals(ReadTimeout, other.ReadTimeout)) return false;
      // Lists match only with the same count and equal elements in the same order; an empty list
      // equals another empty list.
      if(!items_.Equals(other.items_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (base_ != null) hash ^= Base.GetHashCode();
      if (readPeriod_ != null) hash ^= ReadPeriod.GetHashCode();
      if (readTimeout_ != null) hash ^= ReadTimeout.GetHashCode();
      // The list's hash is always mixed in, even when the list is empty, because items_ is never
      // null.
      hash ^= items_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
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
      // Writes one tag-34 record per element in list order; an empty list writes nothing.
      items_.WriteTo(ref output, _repeated_items_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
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
      // Adds, for each element, one tag byte plus its length-prefixed size, and 0 for an empty
      // list. For example, two items of 5 and 7 body bytes cost (1+1+5)+(1+1+7) = 16.
      size += items_.CalculateSize(_repeated_items_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SiemensAdvancedRequestSnapshotConfigurationInfo other) {
      // A null source leaves this message unchanged.
      if (other == null) {
        return;
      }
      // The base and durations are merged into existing instances, created empty first when
      // missing, so fields not set in other keep their current values.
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
      // Items are appended, not replaced: merging a source with 3 items into a message holding 2
      // leaves 5.
      items_.Add(other.items_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage hands control to InternalMergeFrom; fields already set are merged into, not
      // cleared.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Tags not listed, including known field numbers sent with another wire type, are kept
            // in _unknownFields for later writing.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
          case 10: {
            if (base_ == null) {
              Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo();
            }
            input.ReadMessage(Base);
            break;
          }
          // A second ReadPeriod on the wire merges into the first Duration rather than replacing
          // it.
          case 18: {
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
            // Each tag-34 record appends one item, so repeated occurrences build up the list in
            // wire order while existing items are kept.
            items_.AddEntriesFrom(ref input, _repeated_items_codec);
            break;
          }
        }
      }
    }
  }

}

#endregion


#pragma warning restore 1591, 0612, 3021, 8981
