/*
 * Defines two protocol-buffer message classes for the MQTT interface contract:
 * MqttInterfaceConfiguration, a settings record with twelve fields, and
 * MqttInterfaceServiceGetRequest, which declares no fields of its own. Each class serializes
 * through the IBufferMessage path. WriteTo hands off to InternalWriteTo,
 * MergeFrom(CodedInputStream) hands off to InternalMergeFrom, and the static Parser builds a fresh
 * instance and merges the input into it. Scalar fields at their default (zero or false) are
 * neither written nor counted, and a message-typed field is present only while its reference is
 * non-null. Unrecognized tags are kept in _unknownFields, so writing the message again reproduces
 * them and Equals compares them; any field change must be mirrored in the copy constructor,
 * Equals, GetHashCode, InternalWriteTo, CalculateSize and both merge methods.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace DORSANEX.Interface.Mqtt.Contracts.Grpc {
#region Messages
/// <summary>
/// The debugger shows the JSON text from ToString, and nq drops the surrounding quotes.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class MqttInterfaceConfiguration : pb::IMessage<MqttInterfaceConfiguration>, pb::IBufferMessage {
  /// <summary>
  /// One shared parser per class; its factory supplies an empty instance that parsing then merges
  /// input into, so every parse starts from default values.
  /// </summary>
  private static readonly pb::MessageParser<MqttInterfaceConfiguration> _parser = new pb::MessageParser<MqttInterfaceConfiguration>(() => new MqttInterfaceConfiguration());
  /// <summary>
  /// Stays null until parsing meets a tag that InternalMergeFrom does not handle; those bytes are
  /// kept so that writing the message back out emits them again.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<MqttInterfaceConfiguration> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Position 8 in the message list of the reflection descriptor; this index has to line up with
    // that list, or reflection-based code such as the JSON formatter would read another message's
    // field list.
    get { return global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttInterfaceReflection.Descriptor.MessageTypes[8]; }
  }
  

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    // Explicit interface form, so generic IMessage code reaches the same static descriptor.
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public MqttInterfaceConfiguration() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public MqttInterfaceConfiguration(MqttInterfaceConfiguration other) : this() {
    // Deep copy: enums, ints and bools are copied by value, and each message-typed field is cloned
    // when set and left null when not. The unknown-field set is cloned too, so changing the copy
    // never touches the source.
    protocolVersion_ = other.protocolVersion_;
    timeout_ = other.timeout_ != null ? other.timeout_.Clone() : null;
    maxPacketSize_ = other.maxPacketSize_;
    disablePacketFragmentation_ = other.disablePacketFragmentation_;
    connection_ = other.connection_ != null ? other.connection_.Clone() : null;
    authentication_ = other.authentication_ != null ? other.authentication_.Clone() : null;
    qualityOfServiceLevel_ = other.qualityOfServiceLevel_;
    tls_ = other.tls_ != null ? other.tls_.Clone() : null;
    clientId_ = other.clientId_ != null ? other.clientId_.Clone() : null;
    topicPrefix_ = other.topicPrefix_ != null ? other.topicPrefix_.Clone() : null;
    retainMessages_ = other.retainMessages_;
    messagesExpiryInterval_ = other.messagesExpiryInterval_ != null ? other.messagesExpiryInterval_.Clone() : null;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public MqttInterfaceConfiguration Clone() {
    // Clone goes through the copy constructor, so it is exactly as deep as that constructor.
    return new MqttInterfaceConfiguration(this);
  }

  /// <summary>Field number for the "protocolVersion" field.</summary>
  public const int ProtocolVersionFieldNumber = 1;
  /// <summary>
  /// Enum field 1; its zero value is also the unset state, so a 0 is never written and cannot be
  /// told apart from an absent field after parsing.
  /// </summary>
  private global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttProtocolVersionEnum protocolVersion_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttProtocolVersionEnum ProtocolVersion {
    get { return protocolVersion_; }
    set {
      protocolVersion_ = value;
    }
  }

  /// <summary>Field number for the "timeout" field.</summary>
  public const int TimeoutFieldNumber = 2;
  /// <summary>
  /// Duration sub-message for field 2; presence is tracked by the reference, so assigning null
  /// through the setter drops it from the output.
  /// </summary>
  private global::Google.Protobuf.WellKnownTypes.Duration timeout_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Google.Protobuf.WellKnownTypes.Duration Timeout {
    get { return timeout_; }
    set {
      timeout_ = value;
    }
  }

  /// <summary>Field number for the "maxPacketSize" field.</summary>
  public const int MaxPacketSizeFieldNumber = 3;
  /// <summary>
  /// Plain int32 field 3; the setter stores any value unchanged, and protobuf writes a negative
  /// int32 as a ten-byte varint.
  /// </summary>
  private int maxPacketSize_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int MaxPacketSize {
    get { return maxPacketSize_; }
    set {
      maxPacketSize_ = value;
    }
  }

  /// <summary>Field number for the "disablePacketFragmentation" field.</summary>
  public const int DisablePacketFragmentationFieldNumber = 4;
  /// <summary>
  /// Bool field 4; false is the default and is never written.
  /// </summary>
  private bool disablePacketFragmentation_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool DisablePacketFragmentation {
    get { return disablePacketFragmentation_; }
    set {
      disablePacketFragmentation_ = value;
    }
  }

  /// <summary>Field number for the "connection" field.</summary>
  public const int ConnectionFieldNumber = 5;
  /// <summary>
  /// Sub-message field 5; when non-null it is written, cloned, merged and compared as a whole.
  /// </summary>
  private global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttConnectionOneOf connection_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttConnectionOneOf Connection {
    get { return connection_; }
    set {
      connection_ = value;
    }
  }

  /// <summary>Field number for the "authentication" field.</summary>
  public const int AuthenticationFieldNumber = 6;
  /// <summary>
  /// Field 6, with the same null-means-absent handling as Connection.
  /// </summary>
  private global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttAuthenticationOneOf authentication_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttAuthenticationOneOf Authentication {
    get { return authentication_; }
    set {
      authentication_ = value;
    }
  }

  /// <summary>Field number for the "QualityOfServiceLevel" field.</summary>
  public const int QualityOfServiceLevelFieldNumber = 7;
  /// <summary>
  /// Enum field 7, handled like ProtocolVersion: zero is both the default and omitted from output.
  /// </summary>
  private global::DORSANEX.Interface.Mqtt.Contracts.Grpc.QualityOfServiceLevelEnum qualityOfServiceLevel_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::DORSANEX.Interface.Mqtt.Contracts.Grpc.QualityOfServiceLevelEnum QualityOfServiceLevel {
    get { return qualityOfServiceLevel_; }
    set {
      qualityOfServiceLevel_ = value;
    }
  }

  /// <summary>Field number for the "tls" field.</summary>
  public const int TlsFieldNumber = 8;
  private global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttTlsOneOf tls_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttTlsOneOf Tls {
    get { return tls_; }
    set {
      tls_ = value;
    }
  }

  /// <summary>Field number for the "clientId" field.</summary>
  public const int ClientIdFieldNumber = 9;
  /// <summary>
  /// Field 9 is a NullableString message rather than a plain string, so its absence is marked by a
  /// null reference rather than by anything in the string's content.
  /// </summary>
  private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString clientId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString ClientId {
    get { return clientId_; }
    set {
      clientId_ = value;
    }
  }

  /// <summary>Field number for the "topicPrefix" field.</summary>
  public const int TopicPrefixFieldNumber = 10;
  /// <summary>
  /// Field 10, with the same NullableString wrapper and null-means-absent rule as ClientId.
  /// </summary>
  private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString topicPrefix_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString TopicPrefix {
    get { return topicPrefix_; }
    set {
      topicPrefix_ = value;
    }
  }

  /// <summary>Field number for the "retainMessages" field.</summary>
  public const int RetainMessagesFieldNumber = 11;
  /// <summary>
  /// Bool field 11, omitted from output while false.
  /// </summary>
  private bool retainMessages_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool RetainMessages {
    get { return retainMessages_; }
    set {
      retainMessages_ = value;
    }
  }

  /// <summary>Field number for the "messagesExpiryInterval" field.</summary>
  public const int MessagesExpiryIntervalFieldNumber = 12;
  /// <summary>
  /// Second Duration field, number 12; its tag byte, 98, is the largest in this class.
  /// </summary>
  private global::Google.Protobuf.WellKnownTypes.Duration messagesExpiryInterval_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Google.Protobuf.WellKnownTypes.Duration MessagesExpiryInterval {
    get { return messagesExpiryInterval_; }
    set {
      messagesExpiryInterval_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // The as-cast turns null, or an object of another type, into null, which the typed overload
    // answers with false.
    return Equals(other as MqttInterfaceConfiguration);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(MqttInterfaceConfiguration other) {
    // A null argument is never equal, and the same reference is always equal without comparing any
    // fields.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Fields are checked in field-number order, and the first mismatch ends the comparison.
    if (ProtocolVersion != other.ProtocolVersion) return false;
    // object.Equals treats two null references as equal and a single null as unequal before it
    // calls the sub-message's own Equals.
    if (!object.Equals(Timeout, other.Timeout)) return false;
    if (MaxPacketSize != other.MaxPacketSize) return false;
    if (DisablePacketFragmentation != other.DisablePacketFragmentation) return false;
    if (!object.Equals(Connection, other.Connection)) return false;
    if (!object.Equals(Authentication, other.Authentication)) return false;
    if (QualityOfServiceLevel != other.QualityOfServiceLevel) return false;
    if (!object.Equals(Tls, other.Tls)) return false;
    if (!object.Equals(ClientId, other.ClientId)) return false;
    if (!object.Equals(TopicPrefix, other.TopicPrefix)) return false;
    if (RetainMessages != other.RetainMessages) return false;
    if (!object.Equals(MessagesExpiryInterval, other.MessagesExpiryInterval)) return false;
    // Unknown fields count as well, so two messages with identical known fields but different
    // unrecognized data are not equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Starts at 1 and XORs in the hash of each field that is set. Fields at their default add
    // nothing, which keeps the hash consistent with Equals, where a default on both sides compares
    // equal.
    int hash = 1;
    if (ProtocolVersion != 0) hash ^= ProtocolVersion.GetHashCode();
    if (timeout_ != null) hash ^= Timeout.GetHashCode();
    if (MaxPacketSize != 0) hash ^= MaxPacketSize.GetHashCode();
    if (DisablePacketFragmentation != false) hash ^= DisablePacketFragmentation.GetHashCode();
    if (connection_ != null) hash ^= Connection.GetHashCode();
    if (authentication_ != null) hash ^= Authentication.GetHashCode();
    if (QualityOfServiceLevel != 0) hash ^= QualityOfServiceLevel.GetHashCode();
    if (tls_ != null) hash ^= Tls.GetHashCode();
    if (clientId_ != null) hash ^= ClientId.GetHashCode();
    if (topicPrefix_ != null) hash ^= TopicPrefix.GetHashCode();
    if (RetainMessages != false) hash ^= RetainMessages.GetHashCode();
    if (messagesExpiryInterval_ != null) hash ^= MessagesExpiryInterval.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Produces diagnostic JSON from the descriptor; DebuggerDisplay on the class relies on it.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // Routes through WriteRawMessage, which calls InternalWriteTo below.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Each tag byte is the field number shifted left by three bits, combined with the wire type.
    // Field 1 as a varint gives 1<<3|0 = 8, and field 2 as length-delimited gives 2<<3|2 = 18.
    // Fields go out in ascending number order, and a default-valued scalar or null sub-message is
    // skipped entirely.
    if (ProtocolVersion != 0) {
      output.WriteRawTag(8);
      // The enum goes out as its integer value, so a number outside the declared members is
      // written unchanged.
      output.WriteEnum((int) ProtocolVersion);
    }
    if (timeout_ != null) {
      output.WriteRawTag(18);
      // WriteMessage puts the sub-message's byte length ahead of its contents.
      output.WriteMessage(Timeout);
    }
    if (MaxPacketSize != 0) {
      output.WriteRawTag(24);
      output.WriteInt32(MaxPacketSize);
    }
    if (DisablePacketFragmentation != false) {
      output.WriteRawTag(32);
      output.WriteBool(DisablePacketFragmentation);
    }
    if (connection_ != null) {
      // The pattern continues: 5<<3|2 = 42 for Connection, 7<<3|0 = 56 for QualityOfServiceLevel
      // and 12<<3|2 = 98 for MessagesExpiryInterval.
      output.WriteRawTag(42);
      output.WriteMessage(Connection);
    }
    if (authentication_ != null) {
      output.WriteRawTag(50);
      output.WriteMessage(Authentication);
    }
    if (QualityOfServiceLevel != 0) {
      output.WriteRawTag(56);
      output.WriteEnum((int) QualityOfServiceLevel);
    }
    if (tls_ != null) {
      output.WriteRawTag(66);
      output.WriteMessage(Tls);
    }
    if (clientId_ != null) {
      output.WriteRawTag(74);
      output.WriteMessage(ClientId);
    }
    if (topicPrefix_ != null) {
      output.WriteRawTag(82);
      output.WriteMessage(TopicPrefix);
    }
    if (RetainMessages != false) {
      output.WriteRawTag(88);
      output.WriteBool(RetainMessages);
    }
    if (messagesExpiryInterval_ != null) {
      output.WriteRawTag(98);
      output.WriteMessage(MessagesExpiryInterval);
    }
    // Unknown fields are appended after all known ones, wherever they appeared in the parsed
    // input.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Must match exactly what InternalWriteTo emits; every tag here takes one byte because each
    // tag value is below 128. Example: MaxPacketSize 1024 needs a two-byte varint, so it adds 1 +
    // 2 = 3.
    int size = 0;
    if (ProtocolVersion != 0) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ProtocolVersion);
    }
    if (timeout_ != null) {
      // For a Timeout of 5 seconds, the Duration body is tag 8 plus varint 5, which is two bytes.
      // ComputeMessageSize adds one length byte to make 3, and the outer tag brings the total to
      // 4.
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Timeout);
    }
    if (MaxPacketSize != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(MaxPacketSize);
    }
    if (DisablePacketFragmentation != false) {
      // One tag byte plus one byte for the value true.
      size += 1 + 1;
    }
    if (connection_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Connection);
    }
    if (authentication_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Authentication);
    }
    if (QualityOfServiceLevel != 0) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) QualityOfServiceLevel);
    }
    if (tls_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Tls);
    }
    if (clientId_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(ClientId);
    }
    if (topicPrefix_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(TopicPrefix);
    }
    if (RetainMessages != false) {
      size += 1 + 1;
    }
    if (messagesExpiryInterval_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(MessagesExpiryInterval);
    }
    if (_unknownFields != null) {
      // Unknown fields add their stored size, so the total still matches the bytes written.
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(MqttInterfaceConfiguration other) {
    // Merging null leaves this instance unchanged.
    if (other == null) {
      return;
    }
    // Scalars are copied only when the source holds a non-default value. A 0 or false in other
    // leaves this instance's value as it was, so merging can never reset a field to its default.
    if (other.ProtocolVersion != 0) {
      ProtocolVersion = other.ProtocolVersion;
    }
    if (other.timeout_ != null) {
      // A missing sub-message is first created empty and then merged field by field rather than
      // replaced, so sub-fields set only on this instance survive.
      if (timeout_ == null) {
        Timeout = new global::Google.Protobuf.WellKnownTypes.Duration();
      }
      Timeout.MergeFrom(other.Timeout);
    }
    if (other.MaxPacketSize != 0) {
      MaxPacketSize = other.MaxPacketSize;
    }
    if (other.DisablePacketFragmentation != false) {
      DisablePacketFragmentation = other.DisablePacketFragmentation;
    }
    if (other.connection_ != null) {
      if (connection_ == null) {
        Connection = new global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttConnectionOneOf();
      }
      Connection.MergeFrom(other.Connection);
    }
    if (other.authentication_ != null) {
      if (authentication_ == null) {
        Authentication = new global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttAuthenticationOneOf();
      }
      Authentication.MergeFrom(other.Authentication);
    }
    if (other.QualityOfServiceLevel != 0) {
      QualityOfServiceLevel = other.QualityOfServiceLevel;
    }
    if (other.tls_ != null) {
      if (tls_ == null) {
        Tls = new global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttTlsOneOf();
      }
      Tls.MergeFrom(other.Tls);
    }
    if (other.clientId_ != null) {
      if (clientId_ == null) {
        ClientId = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
      }
      ClientId.MergeFrom(other.ClientId);
    }
    if (other.topicPrefix_ != null) {
      if (topicPrefix_ == null) {
        TopicPrefix = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
      }
      TopicPrefix.MergeFrom(other.TopicPrefix);
    }
    if (other.RetainMessages != false) {
      RetainMessages = other.RetainMessages;
    }
    if (other.messagesExpiryInterval_ != null) {
      if (messagesExpiryInterval_ == null) {
        MessagesExpiryInterval = new global::Google.Protobuf.WellKnownTypes.Duration();
      }
      MessagesExpiryInterval.MergeFrom(other.MessagesExpiryInterval);
    }
    // Unknown fields from other are added to this instance's set.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Goes through ReadRawMessage, which calls InternalMergeFrom; existing values are kept unless
    // the input overrides them.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
    switch (tag) {
        default:
          // Any unlisted tag is stored as an unknown field instead of failing the parse. This
          // includes a known field number arriving with an unexpected wire type, such as field 1
          // as tag 10.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          // The raw int is cast without a range check, so an enum number outside the declared
          // members is kept as is.
          ProtocolVersion = (global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttProtocolVersionEnum) input.ReadEnum();
          break;
        }
        case 18: {
          // If field 2 appears more than once, later occurrences merge into the same Duration
          // instead of replacing it.
          if (timeout_ == null) {
            Timeout = new global::Google.Protobuf.WellKnownTypes.Duration();
          }
          input.ReadMessage(Timeout);
          break;
        }
        case 24: {
          // A scalar field seen more than once ends up with the last value read.
          MaxPacketSize = input.ReadInt32();
          break;
        }
        case 32: {
          DisablePacketFragmentation = input.ReadBool();
          break;
        }
        case 42: {
          if (connection_ == null) {
            Connection = new global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttConnectionOneOf();
          }
          input.ReadMessage(Connection);
          break;
        }
        case 50: {
          if (authentication_ == null) {
            Authentication = new global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttAuthenticationOneOf();
          }
          input.ReadMessage(Authentication);
          break;
        }
        case 56: {
          // Tag 56 is field 7 read as a varint enum, with the same unchecked cast as
          // ProtocolVersion.
          QualityOfServiceLevel = (global::DORSANEX.Interface.Mqtt.Contracts.Grpc.QualityOfServiceLevelEnum) input.ReadEnum();
          break;
        }
        case 66: {
          if (tls_ == null) {
            Tls = new global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttTlsOneOf();
          }
          input.ReadMessage(Tls);
          break;
        }
        case 74: {
          if (clientId_ == null) {
            ClientId = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
          }
          input.ReadMessage(ClientId);
          break;
        }
        case 82: {
          if (topicPrefix_ == null) {
            TopicPrefix = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
          }
          input.ReadMessage(TopicPrefix);
          break;
        }
        case 88: {
          RetainMessages = input.ReadBool();
          break;
        }
        case 98: {
          if (messagesExpiryInterval_ == null) {
            MessagesExpiryInterval = new global::Google.Protobuf.WellKnownTypes.Duration();
          }
          input.ReadMessage(MessagesExpiryInterval);
          break;
        }
      }
    }
  }

}

/// <summary>
/// Request message with no declared fields; any content it carries lives only in its unknown-field
/// set.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class MqttInterfaceServiceGetRequest : pb::IMessage<MqttInterfaceServiceGetRequest>, pb::IBufferMessage {
  private static readonly pb::MessageParser<MqttInterfaceServiceGetRequest> _parser = new pb::MessageParser<MqttInterfaceServiceGetRequest>(() => new MqttInterfaceServiceGetRequest());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<MqttInterfaceServiceGetRequest> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Position 9 in the same descriptor list, one past the configuration message.
    get { return global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttInterfaceReflection.Descriptor.MessageTypes[9]; }
  }
  

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public MqttInterfaceServiceGetRequest() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public MqttInterfaceServiceGetRequest(MqttInterfaceServiceGetRequest other) : this() {
    // With no declared fields, copying means cloning only the unknown-field set.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public MqttInterfaceServiceGetRequest Clone() {
    return new MqttInterfaceServiceGetRequest(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as MqttInterfaceServiceGetRequest);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(MqttInterfaceServiceGetRequest other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Two instances are equal exactly when their unknown-field sets are equal; two fresh instances
    // both have null sets and compare equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // An instance with no unknown fields always hashes to 1.
    int hash = 1;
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
    // A fresh instance writes nothing, so its serialized form is zero bytes.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    // Returns 0 for a fresh instance, matching the empty output of InternalWriteTo.
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(MqttInterfaceServiceGetRequest other) {
    if (other == null) {
      return;
    }
    // Unknown fields are the only content there is to merge.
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
    switch (tag) {
        default:
          // Every tag lands in default, so any field sent by a peer is kept as unknown data and
          // written back out on serialization.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
      }
    }
  }

}

#endregion

}

#endregion Designer generated code
