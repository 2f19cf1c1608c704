/*
 * Defines two protobuf messages for OPC UA endpoint data: OpcUaEndpointDescriptor, with ten fields
 * describing one endpoint, and OpcUaEndpointsQuery, with the protocol, host, port and endpoint uri
 * to query. Each class follows the same cycle: parsing enters through Parser or
 * MergeFrom(CodedInputStream) and reaches InternalMergeFrom, and writing goes through WriteTo into
 * InternalWriteTo, whose byte count CalculateSize must match exactly. Most fields are wrapper
 * messages held as references, where null means "not set" and is never written. The plain int and
 * enum fields count as absent when zero. Tags the reader does not recognise are kept in
 * _unknownFields and written back out after the known fields.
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
  ///* OpcUa endpoint descriptor.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed partial class OpcUaEndpointDescriptor : pb::IMessage<OpcUaEndpointDescriptor>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared, stateless parser whose factory makes a fresh, empty descriptor for each parse, so
    /// parsed instances never share state.
    /// </summary>
    private static readonly pb::MessageParser<OpcUaEndpointDescriptor> _parser = new pb::MessageParser<OpcUaEndpointDescriptor>(() => new OpcUaEndpointDescriptor());
    /// <summary>
    /// Holds fields read from the wire whose tags this class does not handle; it stays null until
    /// such a field arrives, and equality, hashing, sizing and writing all include it.
    /// </summary>
    private global::Google.Protobuf.UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<OpcUaEndpointDescriptor> Parser => _parser;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up the schema entry by position in ContractsReflection's message list, so this index
      // depends on the order of messages in that list.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[129]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaEndpointDescriptor() {
      // Partial hook: if no other part of the class implements OnConstruction, the C# compiler
      // drops this call, so construction costs nothing extra.
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaEndpointDescriptor(OpcUaEndpointDescriptor other) : this() {
      // Each wrapper is cloned rather than shared, so changing a nested value on the copy leaves
      // the source untouched; a null (unset) field stays null.
      sourceUri_ = other.sourceUri_ != null ? other.sourceUri_.Clone() : null;
      name_ = other.name_ != null ? other.name_.Clone() : null;
      uri_ = other.uri_ != null ? other.uri_.Clone() : null;
      securityMode_ = other.securityMode_;
      securityPolicyId_ = other.securityPolicyId_ != null ? other.securityPolicyId_.Clone() : null;
      certificateInfo_ = other.certificateInfo_ != null ? other.certificateInfo_.Clone() : null;
      securityPolicyUri_ = other.securityPolicyUri_ != null ? other.securityPolicyUri_.Clone() : null;
      securityLevel_ = other.securityLevel_ != null ? other.securityLevel_.Clone() : null;
      encoding_ = other.encoding_ != null ? other.encoding_.Clone() : null;
      securityModeStr_ = other.securityModeStr_ != null ? other.securityModeStr_.Clone() : null;
      // Unknown fields are copied too, so a cloned message writes back the same unrecognised data
      // as the one it came from.
      _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaEndpointDescriptor Clone() {
      // Deep copy through the copy constructor above.
      return new OpcUaEndpointDescriptor(this);
    }

    /// <summary>Field number for the "sourceUri" field.</summary>
    public const int SourceUriFieldNumber = 1;
    /// <summary>
    /// Null means the uri was never set. A set but empty wrapper is different: it is written to the
    /// wire and compares unequal to null.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString sourceUri_;
    /// <summary>
    ///* Opc UA source uri
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString SourceUri {
      get { return sourceUri_; }
      set {
        sourceUri_ = value;
      }
    }

    /// <summary>Field number for the "name" field.</summary>
    public const int NameFieldNumber = 2;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString name_;
    /// <summary>
    ///* Endpoint name
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString Name {
      get { return name_; }
      set {
        name_ = value;
      }
    }

    /// <summary>Field number for the "uri" field.</summary>
    public const int UriFieldNumber = 3;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString uri_;
    /// <summary>
    ///* Endpoint uri
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString Uri {
      get { return uri_; }
      set {
        uri_ = value;
      }
    }

    /// <summary>Field number for the "securityMode" field.</summary>
    public const int SecurityModeFieldNumber = 4;
    /// <summary>
    /// A plain int with no wrapper, so 0 cannot be told apart from "not set": it is skipped on
    /// write and ignored by MergeFrom.
    /// </summary>
    private int securityMode_;
    /// <summary>
    ///* Endpoint securityMode
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int SecurityMode {
      get { return securityMode_; }
      set {
        securityMode_ = value;
      }
    }

    /// <summary>Field number for the "securityPolicyId" field.</summary>
    public const int SecurityPolicyIdFieldNumber = 5;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString securityPolicyId_;
    /// <summary>
    ///* Endpoint securityPolicyId
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString SecurityPolicyId {
      get { return securityPolicyId_; }
      set {
        securityPolicyId_ = value;
      }
    }

    /// <summary>Field number for the "certificateInfo" field.</summary>
    public const int CertificateInfoFieldNumber = 6;
    /// <summary>
    /// Nested certificate message; like the wrapper fields, it is only written when non-null, and
    /// merges recurse into it.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateInfo certificateInfo_;
    /// <summary>
    ///* Endpoint server cert info
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateInfo CertificateInfo {
      get { return certificateInfo_; }
      set {
        certificateInfo_ = value;
      }
    }

    /// <summary>Field number for the "securityPolicyUri" field.</summary>
    public const int SecurityPolicyUriFieldNumber = 7;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString securityPolicyUri_;
    /// <summary>
    ///* Endpoint securityPolicyUri
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString SecurityPolicyUri {
      get { return securityPolicyUri_; }
      set {
        securityPolicyUri_ = value;
      }
    }

    /// <summary>Field number for the "securityLevel" field.</summary>
    public const int SecurityLevelFieldNumber = 8;
    /// <summary>
    /// Wrapped int, unlike SecurityMode, so a level of zero can still be sent and told apart from
    /// "no level given".
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullableint32 securityLevel_;
    /// <summary>
    ///* Endpoint securityLevel
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullableint32 SecurityLevel {
      get { return securityLevel_; }
      set {
        securityLevel_ = value;
      }
    }

    /// <summary>Field number for the "encoding" field.</summary>
    public const int EncodingFieldNumber = 9;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString encoding_;
    /// <summary>
    ///* Endpoint encoding
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString Encoding {
      get { return encoding_; }
      set {
        encoding_ = value;
      }
    }

    /// <summary>Field number for the "securityModeStr" field.</summary>
    public const int SecurityModeStrFieldNumber = 10;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString securityModeStr_;
    /// <summary>
    ///* Endpoint securityModeStr
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString SecurityModeStr {
      get { return securityModeStr_; }
      set {
        securityModeStr_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Any object that is not an OpcUaEndpointDescriptor becomes null through the cast and so
      // compares unequal.
      return Equals(other as OpcUaEndpointDescriptor);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(OpcUaEndpointDescriptor other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal and otherwise calls the wrapper's own Equals, so
      // an unset field and an empty wrapper differ.
      if (!object.Equals(SourceUri, other.SourceUri)) return false;
      if (!object.Equals(Name, other.Name)) return false;
      if (!object.Equals(Uri, other.Uri)) return false;
      // Plain int compared by value; 0 on both sides counts as equal, matching how it is left out
      // of the wire format.
      if (SecurityMode != other.SecurityMode) return false;
      if (!object.Equals(SecurityPolicyId, other.SecurityPolicyId)) return false;
      if (!object.Equals(CertificateInfo, other.CertificateInfo)) return false;
      if (!object.Equals(SecurityPolicyUri, other.SecurityPolicyUri)) return false;
      if (!object.Equals(SecurityLevel, other.SecurityLevel)) return false;
      if (!object.Equals(Encoding, other.Encoding)) return false;
      if (!object.Equals(SecurityModeStr, other.SecurityModeStr)) return false;
      // Messages with identical known fields but different unrecognised data are still unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // XOR of each present field's hash, seeded with 1. Unset fields are skipped, which keeps the
      // hash consistent with Equals: equal messages skip the same fields and combine the same
      // values.
      int hash = 1;
      if (sourceUri_ != null) hash ^= SourceUri.GetHashCode();
      if (name_ != null) hash ^= Name.GetHashCode();
      if (uri_ != null) hash ^= Uri.GetHashCode();
      // Zero is skipped here for the same reason it is skipped on write; as 0 it adds nothing the
      // other side would lack.
      if (SecurityMode != 0) hash ^= SecurityMode.GetHashCode();
      if (securityPolicyId_ != null) hash ^= SecurityPolicyId.GetHashCode();
      if (certificateInfo_ != null) hash ^= CertificateInfo.GetHashCode();
      if (securityPolicyUri_ != null) hash ^= SecurityPolicyUri.GetHashCode();
      if (securityLevel_ != null) hash ^= SecurityLevel.GetHashCode();
      if (encoding_ != null) hash ^= Encoding.GetHashCode();
      if (securityModeStr_ != null) hash ^= SecurityModeStr.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as protobuf JSON, which also makes the DebuggerDisplay text readable.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Routes through the buffer-based writer, which ends up in InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag is (field number << 3) | wire type. Wrapper messages use the length-delimited
      // type 2, so field 1 gives 10, and field 10 gives (10 << 3) | 2 = 82.
      if (sourceUri_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(SourceUri);
      }
      if (name_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(Name);
      }
      if (uri_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(Uri);
      }
      // Tag 32 is field 4 with the varint wire type 0, i.e. (4 << 3) | 0. A negative mode would
      // take ten bytes, as protobuf int32 varints do.
      if (SecurityMode != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(SecurityMode);
      }
      if (securityPolicyId_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(SecurityPolicyId);
      }
      if (certificateInfo_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(CertificateInfo);
      }
      if (securityPolicyUri_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(SecurityPolicyUri);
      }
      if (securityLevel_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(SecurityLevel);
      }
      if (encoding_ != null) {
        output.WriteRawTag(74);
        output.WriteMessage(Encoding);
      }
      if (securityModeStr_ != null) {
        output.WriteRawTag(82);
        output.WriteMessage(SecurityModeStr);
      }
      // Unrecognised fields go out last, after every known field, so data from a newer schema
      // survives a read-and-write round trip.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must mirror InternalWriteTo field for field, because the length prefixes written for
      // nested messages come from this value; the leading 1 is the one-byte tag that every field
      // number up to 15 needs.
      int size = 0;
      if (sourceUri_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SourceUri);
      }
      if (name_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Name);
      }
      if (uri_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Uri);
      }
      if (SecurityMode != 0) {
        // For SecurityMode = 3 this adds 1 tag byte and 1 varint byte, 2 in all;
        // ComputeMessageSize on the wrapper lines already includes the length prefix.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(SecurityMode);
      }
      if (securityPolicyId_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SecurityPolicyId);
      }
      if (certificateInfo_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(CertificateInfo);
      }
      if (securityPolicyUri_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SecurityPolicyUri);
      }
      if (securityLevel_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SecurityLevel);
      }
      if (encoding_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Encoding);
      }
      if (securityModeStr_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SecurityModeStr);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(OpcUaEndpointDescriptor other) {
      // Merging from null leaves this message unchanged instead of throwing.
      if (other == null) {
        return;
      }
      if (other.sourceUri_ != null) {
        // A missing target wrapper is created first, so the other side's value is merged into it
        // rather than shared by reference; an existing wrapper is merged field by field, not
        // replaced.
        if (sourceUri_ == null) {
          SourceUri = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        SourceUri.MergeFrom(other.SourceUri);
      }
      if (other.name_ != null) {
        if (name_ == null) {
          Name = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        Name.MergeFrom(other.Name);
      }
      if (other.uri_ != null) {
        if (uri_ == null) {
          Uri = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        Uri.MergeFrom(other.Uri);
      }
      // Scalars are overwritten only when the source is non-zero, so a merge can never reset
      // SecurityMode back to 0.
      if (other.SecurityMode != 0) {
        SecurityMode = other.SecurityMode;
      }
      if (other.securityPolicyId_ != null) {
        if (securityPolicyId_ == null) {
          SecurityPolicyId = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        SecurityPolicyId.MergeFrom(other.SecurityPolicyId);
      }
      if (other.certificateInfo_ != null) {
        if (certificateInfo_ == null) {
          CertificateInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateInfo();
        }
        CertificateInfo.MergeFrom(other.CertificateInfo);
      }
      if (other.securityPolicyUri_ != null) {
        if (securityPolicyUri_ == null) {
          SecurityPolicyUri = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        SecurityPolicyUri.MergeFrom(other.SecurityPolicyUri);
      }
      if (other.securityLevel_ != null) {
        if (securityLevel_ == null) {
          SecurityLevel = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullableint32();
        }
        SecurityLevel.MergeFrom(other.SecurityLevel);
      }
      if (other.encoding_ != null) {
        if (encoding_ == null) {
          Encoding = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        Encoding.MergeFrom(other.Encoding);
      }
      if (other.securityModeStr_ != null) {
        if (securityModeStr_ == null) {
          SecurityModeStr = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        SecurityModeStr.MergeFrom(other.SecurityModeStr);
      }
      // Unknown fields from both messages are combined rather than replaced.
      _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Delegates to the buffer-based reader, which calls InternalMergeFrom below with a
      // ParseContext.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. Values already in this
      // message are kept unless a field overwrites them, which is what lets parsing act as a
      // merge.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any tag not listed, including a known field number arriving with an unexpected wire
            // type, is stored as unknown instead of failing the parse.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If the same message field appears more than once, later occurrences merge into the
            // instance created by the first, as protobuf merge rules require.
            if (sourceUri_ == null) {
              SourceUri = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(SourceUri);
            break;
          }
          case 18: {
            if (name_ == null) {
              Name = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(Name);
            break;
          }
          case 26: {
            if (uri_ == null) {
              Uri = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(Uri);
            break;
          }
          case 32: {
            // Repeated scalar occurrences simply overwrite, so the last value on the wire wins.
            SecurityMode = input.ReadInt32();
            break;
          }
          case 42: {
            if (securityPolicyId_ == null) {
              SecurityPolicyId = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(SecurityPolicyId);
            break;
          }
          case 50: {
            if (certificateInfo_ == null) {
              CertificateInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateInfo();
            }
            input.ReadMessage(CertificateInfo);
            break;
          }
          case 58: {
            if (securityPolicyUri_ == null) {
              SecurityPolicyUri = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(SecurityPolicyUri);
            break;
          }
          case 66: {
            if (securityLevel_ == null) {
              SecurityLevel = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullableint32();
            }
            input.ReadMessage(SecurityLevel);
            break;
          }
          case 74: {
            if (encoding_ == null) {
              Encoding = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(Encoding);
            break;
          }
          case 82: {
            if (securityModeStr_ == null) {
              SecurityModeStr = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(SecurityModeStr);
            break;
          }
        }
      }
    }
  }

  /// <summary>
  ///*
  ///Opc UA endpoints enumeration query
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed partial class OpcUaEndpointsQuery : pb::IMessage<OpcUaEndpointsQuery>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Parser factory for the query message; each parse starts from a new instance with Protocol
    /// set to OpcUaUndefined.
    /// </summary>
    private static readonly pb::MessageParser<OpcUaEndpointsQuery> _parser = new pb::MessageParser<OpcUaEndpointsQuery>(() => new OpcUaEndpointsQuery());
    private global::Google.Protobuf.UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<OpcUaEndpointsQuery> Parser => _parser;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Positional lookup in ContractsReflection's message list, one entry after
      // OpcUaEndpointDescriptor.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[130]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaEndpointsQuery() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaEndpointsQuery(OpcUaEndpointsQuery other) : this() {
      // The enum and port are value copies; Host and EndpointUri are cloned so the copy owns its
      // own wrappers.
      protocol_ = other.protocol_;
      host_ = other.host_ != null ? other.host_.Clone() : null;
      port_ = other.port_;
      endpointUri_ = other.endpointUri_ != null ? other.endpointUri_.Clone() : null;
      _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaEndpointsQuery Clone() {
      return new OpcUaEndpointsQuery(this);
    }

    /// <summary>Field number for the "protocol" field.</summary>
    public const int ProtocolFieldNumber = 1;
    /// <summary>
    /// OpcUaUndefined is the starting value and plays the role of "unset": it is never written,
    /// hashed or merged over.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaNetworkProtocolEnum protocol_ = global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaNetworkProtocolEnum.OpcUaUndefined;
    /// <summary>
    ///* Connection protocol
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaNetworkProtocolEnum Protocol {
      get { return protocol_; }
      set {
        protocol_ = value;
      }
    }

    /// <summary>Field number for the "host" field.</summary>
    public const int HostFieldNumber = 2;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString host_;
    /// <summary>
    ///* Host/ip address to connect
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString Host {
      get { return host_; }
      set {
        host_ = value;
      }
    }

    /// <summary>Field number for the "port" field.</summary>
    public const int PortFieldNumber = 3;
    /// <summary>
    /// Plain int where 0 means "not given", so it is skipped on write and ignored by MergeFrom.
    /// </summary>
    private int port_;
    /// <summary>
    ///* Port to connect
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Port {
      get { return port_; }
      set {
        port_ = value;
      }
    }

    /// <summary>Field number for the "endpointUri" field.</summary>
    public const int EndpointUriFieldNumber = 4;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString endpointUri_;
    /// <summary>
    ///* Endpoint uri
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString EndpointUri {
      get { return endpointUri_; }
      set {
        endpointUri_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as OpcUaEndpointsQuery);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(OpcUaEndpointsQuery other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Enum and port are compared by value; Host and EndpointUri go through the wrapper's Equals,
      // with null equal only to null.
      if (Protocol != other.Protocol) return false;
      if (!object.Equals(Host, other.Host)) return false;
      if (Port != other.Port) return false;
      if (!object.Equals(EndpointUri, other.EndpointUri)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Only non-default fields enter the XOR, matching what InternalWriteTo sends.
      if (Protocol != global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaNetworkProtocolEnum.OpcUaUndefined) hash ^= Protocol.GetHashCode();
      if (host_ != null) hash ^= Host.GetHashCode();
      if (Port != 0) hash ^= Port.GetHashCode();
      if (endpointUri_ != null) hash ^= EndpointUri.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 8 is field 1 with wire type 0, i.e. (1 << 3) | 0; the enum goes out as its underlying
      // int value.
      if (Protocol != global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaNetworkProtocolEnum.OpcUaUndefined) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Protocol);
      }
      if (host_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(Host);
      }
      // Port 4840 costs 3 bytes: tag 24 is one byte, and 4840 lies between 128 and 16383, so its
      // varint needs two.
      if (Port != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Port);
      }
      if (endpointUri_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(EndpointUri);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // Kept in step with InternalWriteTo: the same default checks and the same one-byte tag for
      // each field.
      if (Protocol != global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaNetworkProtocolEnum.OpcUaUndefined) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Protocol);
      }
      if (host_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Host);
      }
      if (Port != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Port);
      }
      if (endpointUri_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EndpointUri);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(OpcUaEndpointsQuery other) {
      if (other == null) {
        return;
      }
      // Only a defined, non-default protocol on the other side replaces ours; OpcUaUndefined
      // leaves the current value alone.
      if (other.Protocol != global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaNetworkProtocolEnum.OpcUaUndefined) {
        Protocol = other.Protocol;
      }
      if (other.host_ != null) {
        if (host_ == null) {
          Host = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        Host.MergeFrom(other.Host);
      }
      // A zero port on the source leaves the current port unchanged.
      if (other.Port != 0) {
        Port = other.Port;
      }
      if (other.endpointUri_ != null) {
        if (endpointUri_ == null) {
          EndpointUri = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        EndpointUri.MergeFrom(other.EndpointUri);
      }
      // Unknown fields from both queries are combined.
      _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Reads tags until the end of input; unrecognised tags fall through to the default branch
      // and are kept.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // The raw int is cast without a range check, so a number outside the enum's declared
            // members is kept as that number instead of being rejected.
            Protocol = (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaNetworkProtocolEnum) input.ReadEnum();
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
            // Last occurrence wins; a 0 read here sets Port to 0, which then makes it absent on
            // the next write.
            Port = input.ReadInt32();
            break;
          }
          case 34: {
            if (endpointUri_ == null) {
              EndpointUri = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(EndpointUri);
            break;
          }
        }
      }
    }
  }

  #endregion
}

#endregion Designer generated code
