/*
 * Defines the Google.Protobuf message for another driver configuration: a nested
 * DriverConfigurationInfo, a NullableString host, an int32 port, NullableString Service and Topic
 * wrappers, and a UseToolCatalogue flag. Reading enters through Parser or
 * MergeFrom(CodedInputStream) and ends in InternalMergeFrom's switch on wire tags. Writing enters
 * through WriteTo and ends in InternalWriteTo, whose output length CalculateSize has to compute
 * identically. Writing, sizing, hashing and merging treat null wrappers, and scalars at 0 or
 * false, as unset. Unrecognized fields are kept in _unknownFields and re-emitted after the known
 * ones.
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
  /// Siemens driver configuration message
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class SiemensOperateSldDriverConfigurationInfo : pb::IMessage<SiemensOperateSldDriverConfigurationInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// A shared parser whose factory hands each parse a new, empty instance to fill.
    /// </summary>
    private static readonly pb::MessageParser<SiemensOperateSldDriverConfigurationInfo> _parser = new pb::MessageParser<SiemensOperateSldDriverConfigurationInfo>(() => new SiemensOperateSldDriverConfigurationInfo());
    /// <summary>
    /// Null until an unlisted tag is read or merged in, and handled as empty wherever it is used
    /// below.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SiemensOperateSldDriverConfigurationInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Found by position in the shared descriptor's message list, so it depends on that list
      // keeping its order.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[178]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SiemensOperateSldDriverConfigurationInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SiemensOperateSldDriverConfigurationInfo(SiemensOperateSldDriverConfigurationInfo other) : this() {
      // Message-typed fields take their own Clone result, with null kept as null. The port and the
      // flag are copied by value, and unknown fields are cloned too.
      base_ = other.base_ != null ? other.base_.Clone() : null;
      host_ = other.host_ != null ? other.host_.Clone() : null;
      port_ = other.port_;
      service_ = other.service_ != null ? other.service_.Clone() : null;
      topic_ = other.topic_ != null ? other.topic_.Clone() : null;
      useToolCatalogue_ = other.useToolCatalogue_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SiemensOperateSldDriverConfigurationInfo Clone() {
      // Built on the copy constructor.
      return new SiemensOperateSldDriverConfigurationInfo(this);
    }

    /// <summary>Field number for the "Base" field.</summary>
    public const int BaseFieldNumber = 1;
    /// <summary>
    /// Absent when null. It is read and written under tag 10, which is (1 &lt;&lt; 3) | 2.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo base_;
    /// <summary>
    /// Base property
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo Base {
      get { return base_; }
      set {
        base_ = value;
      }
    }

    /// <summary>Field number for the "Host" field.</summary>
    public const int HostFieldNumber = 2;
    /// <summary>
    /// Null and an empty NullableString differ: only the latter is written under tag 18 and counts
    /// in Equals.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString host_;
    /// <summary>
    /// Host property
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString Host {
      get { return host_; }
      set {
        host_ = value;
      }
    }

    /// <summary>Field number for the "Port" field.</summary>
    public const int PortFieldNumber = 3;
    /// <summary>
    /// A port of 0 is the default and is never written. Other values travel under tag 24 as a
    /// varint.
    /// </summary>
    private int port_;
    /// <summary>
    /// Port property
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Port {
      get { return port_; }
      set {
        port_ = value;
      }
    }

    /// <summary>Field number for the "Service" field.</summary>
    public const int ServiceFieldNumber = 4;
    /// <summary>
    /// Field 4 here is a length-delimited wrapper under tag 34, which is (4 &lt;&lt; 3) | 2. In the
    /// SiemensOperateSl7DriverConfigurationInfo message, field 4 is a bool instead, so the two
    /// messages share numbering only for fields 1 to 3.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString service_;
    /// <summary>
    /// Service property
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString Service {
      get { return service_; }
      set {
        service_ = value;
      }
    }

    /// <summary>Field number for the "Topic" field.</summary>
    public const int TopicFieldNumber = 5;
    /// <summary>
    /// Tag 42, which is (5 &lt;&lt; 3) | 2. Null means absent.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString topic_;
    /// <summary>
    /// Topic property
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString Topic {
      get { return topic_; }
      set {
        topic_ = value;
      }
    }

    /// <summary>Field number for the "UseToolCatalogue" field.</summary>
    public const int UseToolCatalogueFieldNumber = 6;
    /// <summary>
    /// Field 6 carries tag 48, which is (6 &lt;&lt; 3) | 0, and false is never written. In the Sl7
    /// message the same flag is field 5.
    /// </summary>
    private bool useToolCatalogue_;
    /// <summary>
    /// UseToolCatalogue property
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool UseToolCatalogue {
      get { return useToolCatalogue_; }
      set {
        useToolCatalogue_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Any non-matching type becomes null through "as", which the typed overload rejects.
      return Equals(other as SiemensOperateSldDriverConfigurationInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SiemensOperateSldDriverConfigurationInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Wrappers compare through object.Equals, so two nulls match, while a null never matches an
      // empty instance.
      if (!object.Equals(Base, other.Base)) return false;
      if (!object.Equals(Host, other.Host)) return false;
      if (Port != other.Port) return false;
      if (!object.Equals(Service, other.Service)) return false;
      if (!object.Equals(Topic, other.Topic)) return false;
      if (UseToolCatalogue != other.UseToolCatalogue) return false;
      // Unrecognized data must match too.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // XOR of the non-default fields, starting from 1. With only UseToolCatalogue true, the hash
      // is 1 ^ 1 = 0. With only Port 102, it is 1 ^ 102 = 103.
      int hash = 1;
      if (base_ != null) hash ^= Base.GetHashCode();
      if (host_ != null) hash ^= Host.GetHashCode();
      if (Port != 0) hash ^= Port.GetHashCode();
      if (service_ != null) hash ^= Service.GetHashCode();
      if (topic_ != null) hash ^= Topic.GetHashCode();
      if (UseToolCatalogue != false) hash ^= UseToolCatalogue.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // JSON diagnostic text, shown by the DebuggerDisplay attribute.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Goes through the IBufferMessage path into InternalWriteTo.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Emits fields in number order, one tag byte and then the value. Nested wrappers are
    // length-prefixed by WriteMessage.
    if (base_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Base);
      }
      if (host_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(Host);
      }
      if (Port != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Port);
      }
      if (service_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(Service);
      }
      if (topic_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(Topic);
      }
      if (UseToolCatalogue != false) {
        output.WriteRawTag(48);
        output.WriteBool(UseToolCatalogue);
      }
      // Unknown fields are written last.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Each present field adds one tag byte plus its payload. Example: Port 102 plus
      // UseToolCatalogue true gives (1 + 1) + (1 + 1) = 4 bytes. Adding or reordering a field here
      // without doing the same in InternalWriteTo would break the length prefixes that enclosing
      // messages write.
      int size = 0;
      if (base_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Base);
      }
      if (host_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Host);
      }
      if (Port != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Port);
      }
      if (service_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Service);
      }
      if (topic_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Topic);
      }
      if (UseToolCatalogue != false) {
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SiemensOperateSldDriverConfigurationInfo other) {
      // A null source is ignored. Wrappers merge into this message's wrappers, which are created
      // empty when missing. Port and the flag are taken only when the source has a non-default
      // value, so a source Port of 0 keeps this side's port.
      if (other == null) {
        return;
      }
      if (other.base_ != null) {
        if (base_ == null) {
          Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo();
        }
        Base.MergeFrom(other.Base);
      }
      if (other.host_ != null) {
        if (host_ == null) {
          Host = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        Host.MergeFrom(other.Host);
      }
      if (other.Port != 0) {
        Port = other.Port;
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
      if (other.UseToolCatalogue != false) {
        UseToolCatalogue = other.UseToolCatalogue;
      }
      // Unknown fields from both sides are merged together.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads through ReadRawMessage into InternalMergeFrom, on top of whatever this message
      // already holds.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // The loop stops when ReadTag returns 0, at the end of the input or of the enclosing
      // length-limited message.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          // Tags outside the list below go to _unknownFields. This includes a known field number
          // with the wrong wire type.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            if (base_ == null) {
              Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo();
            }
            input.ReadMessage(Base);
            break;
          }
          case 18: {
            if (host_ == null) {
              Host = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(Host);
            break;
          }
          case 24: {
            Port = input.ReadInt32();
            break;
          }
          // A repeated Service tag merges into the same wrapper instead of replacing it.
          case 34: {
            if (service_ == null) {
              Service = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(Service);
            break;
          }
          case 42: {
            if (topic_ == null) {
              Topic = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(Topic);
            break;
          }
          case 48: {
            // If the flag appears more than once, the last value read wins.
            UseToolCatalogue = input.ReadBool();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
