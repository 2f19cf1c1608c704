/*
 * Defines a Google.Protobuf message that carries a driver configuration: a nested
 * DriverConfigurationInfo, a NullableString host, an int32 port, two boolean flags, and four
 * Nullablefixed32 wrappers numbered 6 to 9. Parsing enters through Parser or
 * MergeFrom(CodedInputStream) and ends in InternalMergeFrom, which dispatches on each wire tag.
 * Serialization enters through WriteTo and ends in InternalWriteTo, and CalculateSize must predict
 * exactly the bytes that method emits. Writing, sizing, hashing and merging all treat a null
 * message field, or a scalar at 0 or false, as absent and skip it. Field numbers the class does
 * not know are kept in _unknownFields and written back out, so they survive a read and write cycle
 * through this class.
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
  public sealed class SiemensOperateSl7DriverConfigurationInfo : pb::IMessage<SiemensOperateSl7DriverConfigurationInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Every caller shares this one parser. Its factory builds a fresh, empty message for each
    /// parse, and InternalMergeFrom then fills it.
    /// </summary>
    private static readonly pb::MessageParser<SiemensOperateSl7DriverConfigurationInfo> _parser = new pb::MessageParser<SiemensOperateSl7DriverConfigurationInfo>(() => new SiemensOperateSl7DriverConfigurationInfo());
    /// <summary>
    /// Stays null until InternalMergeFrom reads a tag outside its switch, or until a message that
    /// holds unknown fields is merged in. The members below treat null as having no unknown data.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SiemensOperateSl7DriverConfigurationInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looked up by position in the shared file descriptor's message list, so the index must stay
      // in step with that list's order. JsonFormatter and other reflection-based code read field
      // names and types from this descriptor.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[177]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Lets code that holds the message only as IMessage reach the same static descriptor.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SiemensOperateSl7DriverConfigurationInfo() {
    }

    /// <summary>
    /// Copy constructor used by Clone.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SiemensOperateSl7DriverConfigurationInfo(SiemensOperateSl7DriverConfigurationInfo other) : this() {
      // Each message-typed field gets the result of its own Clone, and null stays null. Scalars
      // are copied by value. Because of this, reassigning a top-level field on the copy leaves the
      // source unchanged.
      base_ = other.base_ != null ? other.base_.Clone() : null;
      host_ = other.host_ != null ? other.host_.Clone() : null;
      port_ = other.port_;
      hasNoCommonData_ = other.hasNoCommonData_;
      useToolCatalogue_ = other.useToolCatalogue_;
      nckTsapSrc_ = other.nckTsapSrc_ != null ? other.nckTsapSrc_.Clone() : null;
      nckTsapDst_ = other.nckTsapDst_ != null ? other.nckTsapDst_.Clone() : null;
      blockTsapSrc_ = other.blockTsapSrc_ != null ? other.blockTsapSrc_.Clone() : null;
      blockTsapDst_ = other.blockTsapDst_ != null ? other.blockTsapDst_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SiemensOperateSl7DriverConfigurationInfo Clone() {
      // Delegates to the copy constructor, so Clone and that constructor cannot drift apart.
      return new SiemensOperateSl7DriverConfigurationInfo(this);
    }

    /// <summary>Field number for the "Base" field.</summary>
    public const int BaseFieldNumber = 1;
    /// <summary>
    /// Null means the field is absent, and write, size, hash and merge all skip it.
    /// InternalMergeFrom creates it on demand when it reads tag 10, which is (1 &lt;&lt; 3) | 2,
    /// wire type 2 meaning length-delimited.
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
    /// A null wrapper means absent and is never written. An empty NullableString assigned here
    /// still counts as present: it is written under tag 18 and does not compare equal to null.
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
    /// Zero is the proto3 default, so a port of 0 is never written and cannot be told apart from an
    /// unset port. A non-zero value goes out under tag 24, which is (3 &lt;&lt; 3) | 0, as a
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

    /// <summary>Field number for the "HasNoCommonData" field.</summary>
    public const int HasNoCommonDataFieldNumber = 4;
    /// <summary>
    /// False is never written. True goes out under tag 32 followed by a single byte.
    /// </summary>
    private bool hasNoCommonData_;
    /// <summary>
    /// HasNoCommonData property
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasNoCommonData {
      get { return hasNoCommonData_; }
      set {
        hasNoCommonData_ = value;
      }
    }

    /// <summary>Field number for the "UseToolCatalogue" field.</summary>
    public const int UseToolCatalogueFieldNumber = 5;
    /// <summary>
    /// Travels under tag 40, which is (5 &lt;&lt; 3) | 0, and false is left off the wire.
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

    /// <summary>Field number for the "NckTsapSrc" field.</summary>
    public const int NckTsapSrcFieldNumber = 6;
    /// <summary>
    /// Null means absent. The four wrapper fields use tags 50, 58, 66 and 74, which are fields 6 to
    /// 9 shifted left by three with wire type 2.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullablefixed32 nckTsapSrc_;
    /// <summary>
    /// NckTsapSrc property
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullablefixed32 NckTsapSrc {
      get { return nckTsapSrc_; }
      set {
        nckTsapSrc_ = value;
      }
    }

    /// <summary>Field number for the "NckTsapDst" field.</summary>
    public const int NckTsapDstFieldNumber = 7;
    /// <summary>
    /// Same rules as the field above, under tag 58.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullablefixed32 nckTsapDst_;
    /// <summary>
    /// NckTsapDst property
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullablefixed32 NckTsapDst {
      get { return nckTsapDst_; }
      set {
        nckTsapDst_ = value;
      }
    }

    /// <summary>Field number for the "BlockTsapSrc" field.</summary>
    public const int BlockTsapSrcFieldNumber = 8;
    /// <summary>
    /// Same rules, under tag 66.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullablefixed32 blockTsapSrc_;
    /// <summary>
    /// BlockTsapSrc property
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullablefixed32 BlockTsapSrc {
      get { return blockTsapSrc_; }
      set {
        blockTsapSrc_ = value;
      }
    }

    /// <summary>Field number for the "BlockTsapDst" field.</summary>
    public const int BlockTsapDstFieldNumber = 9;
    /// <summary>
    /// Same rules, under tag 74.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullablefixed32 blockTsapDst_;
    /// <summary>
    /// BlockTsapDst property
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullablefixed32 BlockTsapDst {
      get { return blockTsapDst_; }
      set {
        blockTsapDst_ = value;
      }
    }

    /// <summary>
    /// The "as" cast yields null for any other type, and the typed overload returns false for null.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SiemensOperateSl7DriverConfigurationInfo);
    }

    /// <summary>
    /// Compares field by field and stops at the first difference. The reference check lets
    /// comparing an instance with itself return at once.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SiemensOperateSl7DriverConfigurationInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal and a null as unequal to any instance; otherwise
      // it calls the submessage's own Equals.
      if (!object.Equals(Base, other.Base)) return false;
      if (!object.Equals(Host, other.Host)) return false;
      if (Port != other.Port) return false;
      if (HasNoCommonData != other.HasNoCommonData) return false;
      if (UseToolCatalogue != other.UseToolCatalogue) return false;
      if (!object.Equals(NckTsapSrc, other.NckTsapSrc)) return false;
      if (!object.Equals(NckTsapDst, other.NckTsapDst)) return false;
      if (!object.Equals(BlockTsapSrc, other.BlockTsapSrc)) return false;
      if (!object.Equals(BlockTsapDst, other.BlockTsapDst)) return false;
      // Unknown fields take part too, so two messages that differ only in unrecognized data are
      // not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts from 1 and XORs in only the fields that are not at their default, so equal messages
      // always get the same hash. Example: with only Port set to 102, the hash is 1 ^ 102 = 103.
      // With only both flags true, it is 1 ^ 1 ^ 1 = 1, the same as an empty message; Equals
      // separates such collisions.
      int hash = 1;
      if (base_ != null) hash ^= Base.GetHashCode();
      if (host_ != null) hash ^= Host.GetHashCode();
      if (Port != 0) hash ^= Port.GetHashCode();
      if (HasNoCommonData != false) hash ^= HasNoCommonData.GetHashCode();
      if (UseToolCatalogue != false) hash ^= UseToolCatalogue.GetHashCode();
      if (nckTsapSrc_ != null) hash ^= NckTsapSrc.GetHashCode();
      if (nckTsapDst_ != null) hash ^= NckTsapDst.GetHashCode();
      if (blockTsapSrc_ != null) hash ^= BlockTsapSrc.GetHashCode();
      if (blockTsapDst_ != null) hash ^= BlockTsapDst.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces the JSON diagnostic form, which the DebuggerDisplay attribute on the class also
      // shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage routes through the IBufferMessage interface to InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields go out in field-number order, each as a tag followed by its value. WriteMessage puts
    // a length prefix in front of each nested message.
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
      if (HasNoCommonData != false) {
        output.WriteRawTag(32);
        output.WriteBool(HasNoCommonData);
      }
      if (UseToolCatalogue != false) {
        output.WriteRawTag(40);
        output.WriteBool(UseToolCatalogue);
      }
      if (nckTsapSrc_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(NckTsapSrc);
      }
      if (nckTsapDst_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(NckTsapDst);
      }
      if (blockTsapSrc_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(BlockTsapSrc);
      }
      if (blockTsapDst_ != null) {
        output.WriteRawTag(74);
        output.WriteMessage(BlockTsapDst);
      }
      // Unknown fields are appended after all known ones.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Every present field costs one tag byte, because field numbers 1 to 15 fit in a single-byte
      // tag, plus its payload. Example: Port 102 costs 1 + 1 = 2 bytes, Port 502 costs 1 + 2 = 3,
      // and Port -1 costs 1 + 10 = 11, since a negative int32 is encoded as a ten-byte varint. The
      // result must match InternalWriteTo's output exactly.
      int size = 0;
      if (base_ != null) {
        // ComputeMessageSize includes the nested message's length prefix as well as its body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Base);
      }
      if (host_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Host);
      }
      if (Port != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Port);
      }
      if (HasNoCommonData != false) {
        // One tag byte plus one byte for the bool.
        size += 1 + 1;
      }
      if (UseToolCatalogue != false) {
        size += 1 + 1;
      }
      if (nckTsapSrc_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(NckTsapSrc);
      }
      if (nckTsapDst_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(NckTsapDst);
      }
      if (blockTsapSrc_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(BlockTsapSrc);
      }
      if (blockTsapDst_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(BlockTsapDst);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SiemensOperateSl7DriverConfigurationInfo other) {
      // A null source leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Message fields merge recursively. An empty target is created first when this side has
      // none, so the source's submessage is never stored by reference.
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
      // Scalars overwrite only when the source holds a non-default value. Merging therefore never
      // resets Port to 0 or a flag to false: if this message has Port 102 and the source has 0,
      // the result keeps 102.
      if (other.Port != 0) {
        Port = other.Port;
      }
      if (other.HasNoCommonData != false) {
        HasNoCommonData = other.HasNoCommonData;
      }
      if (other.UseToolCatalogue != false) {
        UseToolCatalogue = other.UseToolCatalogue;
      }
      if (other.nckTsapSrc_ != null) {
        if (nckTsapSrc_ == null) {
          NckTsapSrc = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullablefixed32();
        }
        NckTsapSrc.MergeFrom(other.NckTsapSrc);
      }
      if (other.nckTsapDst_ != null) {
        if (nckTsapDst_ == null) {
          NckTsapDst = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullablefixed32();
        }
        NckTsapDst.MergeFrom(other.NckTsapDst);
      }
      if (other.blockTsapSrc_ != null) {
        if (blockTsapSrc_ == null) {
          BlockTsapSrc = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullablefixed32();
        }
        BlockTsapSrc.MergeFrom(other.BlockTsapSrc);
      }
      if (other.blockTsapDst_ != null) {
        if (blockTsapDst_ == null) {
          BlockTsapDst = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullablefixed32();
        }
        BlockTsapDst.MergeFrom(other.BlockTsapDst);
      }
      // Unknown fields from both messages are combined.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage routes to InternalMergeFrom. Values read there merge into the current state
      // rather than clearing it first.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, or at the end of the current length-limited
      // nested message, and that ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          // Any tag not listed falls here, including a known field number sent with another wire
          // type. Field 3 as fixed32, for instance, arrives as tag 29. All such fields are stored
          // in _unknownFields.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If tag 10 appears again, it merges into the existing Base instead of replacing it.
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
            // For a scalar that appears more than once, the last occurrence wins.
            Port = input.ReadInt32();
            break;
          }
          case 32: {
            HasNoCommonData = input.ReadBool();
            break;
          }
          case 40: {
            UseToolCatalogue = input.ReadBool();
            break;
          }
          case 50: {
            if (nckTsapSrc_ == null) {
              NckTsapSrc = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullablefixed32();
            }
            input.ReadMessage(NckTsapSrc);
            break;
          }
          case 58: {
            if (nckTsapDst_ == null) {
              NckTsapDst = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullablefixed32();
            }
            input.ReadMessage(NckTsapDst);
            break;
          }
          case 66: {
            if (blockTsapSrc_ == null) {
              BlockTsapSrc = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullablefixed32();
            }
            input.ReadMessage(BlockTsapSrc);
            break;
          }
          case 74: {
            if (blockTsapDst_ == null) {
              BlockTsapDst = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullablefixed32();
            }
            input.ReadMessage(BlockTsapDst);
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
