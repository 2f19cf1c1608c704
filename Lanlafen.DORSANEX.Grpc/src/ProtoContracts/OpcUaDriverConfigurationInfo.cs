/*
 * Holds the OPC UA driver configuration as a protobuf message and converts it to and from the
 * protobuf wire format. It keeps two nested messages, five int32 values and six more nested
 * messages in private fields behind plain properties. Fields with tags it does not handle are kept
 * in _unknownFields and written back out unchanged. Writing goes from WriteTo into
 * InternalWriteTo, and CalculateSize computes the same byte count in advance; parsing goes from
 * Parser or MergeFrom(CodedInputStream) into InternalMergeFrom. The copy constructor, Equals,
 * GetHashCode, MergeFrom, CalculateSize and both wire methods all walk the same thirteen fields,
 * so a field added to one must be added to all of them.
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
  /// Конфигурация драйвера OPC UA
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class OpcUaDriverConfigurationInfo : pb::IMessage<OpcUaDriverConfigurationInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory makes an empty instance that parsing then fills; being static
    /// readonly, one parser serves every call.
    /// </summary>
    private static readonly pb::MessageParser<OpcUaDriverConfigurationInfo> _parser = new pb::MessageParser<OpcUaDriverConfigurationInfo>(() => new OpcUaDriverConfigurationInfo());
    /// <summary>
    /// Holds fields whose tags this class does not handle; it stays null until one is read or
    /// merged, and every method here checks for null before using it.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<OpcUaDriverConfigurationInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks the descriptor up by a fixed position in the ContractsReflection message list, so it
      // is correct only while that list keeps this message at index 122.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[122]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // The explicit interface form returns the same static descriptor, so reflection through
      // IMessage and the static property agree.
      get { return Descriptor; }
    }

    /// <summary>Field number for the "base" field.</summary>
    public const int BaseFieldNumber = 1;
    /// <summary>
    /// Nested message fields like this one are null when unset; null means the field is absent, and
    /// it is then neither hashed, sized nor written.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo base_;

    /// <summary>Field number for the "endpoint" field.</summary>
    public const int EndpointFieldNumber = 2;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaEndpointDescriptor endpoint_;

    /// <summary>Field number for the "keep_alive_interval_ms" field.</summary>
    public const int KeepAliveIntervalMsFieldNumber = 3;
    /// <summary>
    /// Int32 fields like this one use zero as the unset value: a zero is skipped when hashing,
    /// sizing and writing, and it cannot overwrite a nonzero value through MergeFrom(other).
    /// </summary>
    private int keepAliveIntervalMs_;

    /// <summary>Field number for the "session_timeout_ms" field.</summary>
    public const int SessionTimeoutMsFieldNumber = 4;
    private int sessionTimeoutMs_;

    /// <summary>Field number for the "max_reconnection_interval_ms" field.</summary>
    public const int MaxReconnectionIntervalMsFieldNumber = 5;
    private int maxReconnectionIntervalMs_;

    /// <summary>Field number for the "operation_timeout_ms" field.</summary>
    public const int OperationTimeoutMsFieldNumber = 6;
    private int operationTimeoutMs_;

    /// <summary>Field number for the "main_channel" field.</summary>
    public const int MainChannelFieldNumber = 7;
    private int mainChannel_;

    /// <summary>Field number for the "root_device_info" field.</summary>
    public const int RootDeviceInfoFieldNumber = 8;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDeviceInfo rootDeviceInfo_;

    /// <summary>Field number for the "program_transform_config" field.</summary>
    public const int ProgramTransformConfigFieldNumber = 9;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramTransformConfigExtensionOneOf programTransformConfig_;

    /// <summary>Field number for the "program_download_config" field.</summary>
    public const int ProgramDownloadConfigFieldNumber = 10;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramDownloadConfig programDownloadConfig_;

    /// <summary>Field number for the "program_upload_config" field.</summary>
    public const int ProgramUploadConfigFieldNumber = 11;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadConfig programUploadConfig_;

    /// <summary>Field number for the "user_identity_config" field.</summary>
    public const int UserIdentityConfigFieldNumber = 12;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaUserIdentityConfigOneOf userIdentityConfig_;

    /// <summary>Field number for the "device_availability_config" field.</summary>
    public const int DeviceAvailabilityConfigFieldNumber = 13;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DeviceAvailabilityConfigExtensionOneOf deviceAvailabilityConfig_;

    /// <summary>
    /// Leaves every field at its default: nested messages null, ints zero and no unknown fields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaDriverConfigurationInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaDriverConfigurationInfo(OpcUaDriverConfigurationInfo other) : this() {
      // Nested messages are cloned, not shared, so changing a sub-message of the copy leaves the
      // source untouched; a null source field stays null.
      base_ = other.base_ != null ? other.base_.Clone() : null;
      endpoint_ = other.endpoint_ != null ? other.endpoint_.Clone() : null;
      // Int32 values are copied directly because they carry no references.
      keepAliveIntervalMs_ = other.keepAliveIntervalMs_;
      sessionTimeoutMs_ = other.sessionTimeoutMs_;
      maxReconnectionIntervalMs_ = other.maxReconnectionIntervalMs_;
      operationTimeoutMs_ = other.operationTimeoutMs_;
      mainChannel_ = other.mainChannel_;
      rootDeviceInfo_ = other.rootDeviceInfo_ != null ? other.rootDeviceInfo_.Clone() : null;
      programTransformConfig_ = other.programTransformConfig_ != null ? other.programTransformConfig_.Clone() : null;
      programDownloadConfig_ = other.programDownloadConfig_ != null ? other.programDownloadConfig_.Clone() : null;
      programUploadConfig_ = other.programUploadConfig_ != null ? other.programUploadConfig_.Clone() : null;
      userIdentityConfig_ = other.userIdentityConfig_ != null ? other.userIdentityConfig_.Clone() : null;
      deviceAvailabilityConfig_ = other.deviceAvailabilityConfig_ != null ? other.deviceAvailabilityConfig_.Clone() : null;
      // Unknown fields are cloned too, so data this class cannot read still survives a copy.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaDriverConfigurationInfo Clone() {
      // Goes through the copy constructor, which gives a deep copy of every nested message and of
      // the unknown fields.
      return new OpcUaDriverConfigurationInfo(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo Base {
      get { return base_; }
      set {
        // There is no null check: assigning null clears the field, after which writing and sizing
        // skip it and Equals treats it as unset.
        base_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaEndpointDescriptor Endpoint {
      get { return endpoint_; }
      set {
        endpoint_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int KeepAliveIntervalMs {
      get { return keepAliveIntervalMs_; }
      set {
        // Any int is accepted, including negatives; zero makes the field count as unset on the
        // wire.
        keepAliveIntervalMs_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int SessionTimeoutMs {
      get { return sessionTimeoutMs_; }
      set {
        sessionTimeoutMs_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int MaxReconnectionIntervalMs {
      get { return maxReconnectionIntervalMs_; }
      set {
        maxReconnectionIntervalMs_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int OperationTimeoutMs {
      get { return operationTimeoutMs_; }
      set {
        operationTimeoutMs_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int MainChannel {
      get { return mainChannel_; }
      set {
        mainChannel_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDeviceInfo RootDeviceInfo {
      get { return rootDeviceInfo_; }
      set {
        rootDeviceInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramTransformConfigExtensionOneOf ProgramTransformConfig {
      get { return programTransformConfig_; }
      set {
        programTransformConfig_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramDownloadConfig ProgramDownloadConfig {
      get { return programDownloadConfig_; }
      set {
        programDownloadConfig_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadConfig ProgramUploadConfig {
      get { return programUploadConfig_; }
      set {
        programUploadConfig_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaUserIdentityConfigOneOf UserIdentityConfig {
      get { return userIdentityConfig_; }
      set {
        userIdentityConfig_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DeviceAvailabilityConfigExtensionOneOf DeviceAvailabilityConfig {
      get { return deviceAvailabilityConfig_; }
      set {
        deviceAvailabilityConfig_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // An argument of another type becomes null through the as cast, and the typed overload
      // answers null with false.
      return Equals(other as OpcUaDriverConfigurationInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(OpcUaDriverConfigurationInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals is true when both sides are null and otherwise calls the nested message's
      // own Equals, so nested messages are compared field by field rather than by reference.
      if (!object.Equals(Base, other.Base)) return false;
      if (!object.Equals(Endpoint, other.Endpoint)) return false;
      if (KeepAliveIntervalMs != other.KeepAliveIntervalMs) return false;
      if (SessionTimeoutMs != other.SessionTimeoutMs) return false;
      if (MaxReconnectionIntervalMs != other.MaxReconnectionIntervalMs) return false;
      if (OperationTimeoutMs != other.OperationTimeoutMs) return false;
      if (MainChannel != other.MainChannel) return false;
      if (!object.Equals(RootDeviceInfo, other.RootDeviceInfo)) return false;
      if (!object.Equals(ProgramTransformConfig, other.ProgramTransformConfig)) return false;
      if (!object.Equals(ProgramDownloadConfig, other.ProgramDownloadConfig)) return false;
      if (!object.Equals(ProgramUploadConfig, other.ProgramUploadConfig)) return false;
      if (!object.Equals(UserIdentityConfig, other.UserIdentityConfig)) return false;
      if (!object.Equals(DeviceAvailabilityConfig, other.DeviceAvailabilityConfig)) return false;
      // Unknown fields take part in equality, so two messages with identical known fields but
      // different unread data are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each field's hash only when the field is set, which matches
      // Equals, where unset and default values compare equal. XOR ignores order and cancels
      // duplicates: KeepAliveIntervalMs = 5 with SessionTimeoutMs = 5 and nothing else gives 1 ^ 5
      // ^ 5 = 1, the same hash as an empty message, and Equals then tells the two apart.
      int hash = 1;
      if (base_ != null) hash ^= Base.GetHashCode();
      if (endpoint_ != null) hash ^= Endpoint.GetHashCode();
      if (KeepAliveIntervalMs != 0) hash ^= KeepAliveIntervalMs.GetHashCode();
      if (SessionTimeoutMs != 0) hash ^= SessionTimeoutMs.GetHashCode();
      if (MaxReconnectionIntervalMs != 0) hash ^= MaxReconnectionIntervalMs.GetHashCode();
      if (OperationTimeoutMs != 0) hash ^= OperationTimeoutMs.GetHashCode();
      if (MainChannel != 0) hash ^= MainChannel.GetHashCode();
      if (rootDeviceInfo_ != null) hash ^= RootDeviceInfo.GetHashCode();
      if (programTransformConfig_ != null) hash ^= ProgramTransformConfig.GetHashCode();
      if (programDownloadConfig_ != null) hash ^= ProgramDownloadConfig.GetHashCode();
      if (programUploadConfig_ != null) hash ^= ProgramUploadConfig.GetHashCode();
      if (userIdentityConfig_ != null) hash ^= UserIdentityConfig.GetHashCode();
      if (deviceAvailabilityConfig_ != null) hash ^= DeviceAvailabilityConfig.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as diagnostic JSON; the DebuggerDisplay attribute on the class uses
      // this to show the message in the debugger.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the stream to the library, which serializes the message through InternalWriteTo
      // below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag is the field number shifted left three bits, ORed with the wire type: field 1
      // with wire type 2 (length-delimited) gives 1 << 3 | 2 = 10, and field 3 with wire type 0
      // (varint) gives 3 << 3 = 24. Fields are written in ascending number order, and unset ones
      // are left out.
      if (base_ != null) {
        output.WriteRawTag(10);
        // WriteMessage writes the nested message's length before its bytes, which is why
        // CalculateSize uses ComputeMessageSize, a size that already includes that length prefix.
        output.WriteMessage(Base);
      }
      if (endpoint_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(Endpoint);
      }
      // A zero is not written; a reader then finds the field missing and keeps its default of
      // zero, so the value still survives the round trip.
      if (KeepAliveIntervalMs != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(KeepAliveIntervalMs);
      }
      if (SessionTimeoutMs != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(SessionTimeoutMs);
      }
      if (MaxReconnectionIntervalMs != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(MaxReconnectionIntervalMs);
      }
      if (OperationTimeoutMs != 0) {
        output.WriteRawTag(48);
        output.WriteInt32(OperationTimeoutMs);
      }
      if (MainChannel != 0) {
        output.WriteRawTag(56);
        output.WriteInt32(MainChannel);
      }
      if (rootDeviceInfo_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(RootDeviceInfo);
      }
      if (programTransformConfig_ != null) {
        output.WriteRawTag(74);
        output.WriteMessage(ProgramTransformConfig);
      }
      if (programDownloadConfig_ != null) {
        output.WriteRawTag(82);
        output.WriteMessage(ProgramDownloadConfig);
      }
      if (programUploadConfig_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(ProgramUploadConfig);
      }
      if (userIdentityConfig_ != null) {
        output.WriteRawTag(98);
        output.WriteMessage(UserIdentityConfig);
      }
      if (deviceAvailabilityConfig_ != null) {
        // Tag 106 is 13 << 3 | 2, field 13 as a length-delimited message.
        output.WriteRawTag(106);
        output.WriteMessage(DeviceAvailabilityConfig);
      }
      if (_unknownFields != null) {
        // Unknown fields go last, after every known field, so data that was read but not
        // understood is passed on.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must give exactly the byte count InternalWriteTo writes, testing the same conditions field
      // by field. Every tag here takes one byte, because field numbers up to 15 encode as a
      // single-byte varint, hence the 1 added for each field.
      int size = 0;
      if (base_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Base);
      }
      if (endpoint_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Endpoint);
      }
      if (KeepAliveIntervalMs != 0) {
        // ComputeInt32Size gives the varint length: KeepAliveIntervalMs = 5000 needs two bytes
        // since 5000 is below 16384, so the field costs 3 bytes in all; a negative value is
        // sign-extended and takes 10 bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(KeepAliveIntervalMs);
      }
      if (SessionTimeoutMs != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(SessionTimeoutMs);
      }
      if (MaxReconnectionIntervalMs != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(MaxReconnectionIntervalMs);
      }
      if (OperationTimeoutMs != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(OperationTimeoutMs);
      }
      if (MainChannel != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(MainChannel);
      }
      if (rootDeviceInfo_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(RootDeviceInfo);
      }
      if (programTransformConfig_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ProgramTransformConfig);
      }
      if (programDownloadConfig_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ProgramDownloadConfig);
      }
      if (programUploadConfig_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ProgramUploadConfig);
      }
      if (userIdentityConfig_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UserIdentityConfig);
      }
      if (deviceAvailabilityConfig_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DeviceAvailabilityConfig);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(OpcUaDriverConfigurationInfo other) {
      // A null source is ignored rather than rejected.
      if (other == null) {
        return;
      }
      // A set nested message is merged into the existing one, and an empty one is created first
      // when this side has none, so fields set only on this side survive instead of the whole
      // sub-message being replaced.
      if (other.base_ != null) {
        if (base_ == null) {
          Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo();
        }
        Base.MergeFrom(other.Base);
      }
      if (other.endpoint_ != null) {
        if (endpoint_ == null) {
          Endpoint = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaEndpointDescriptor();
        }
        Endpoint.MergeFrom(other.Endpoint);
      }
      // Scalars are copied only when the source value is nonzero: merging a source with
      // KeepAliveIntervalMs = 0 into a message holding 3000 leaves 3000, so merging can never set
      // a field back to zero.
      if (other.KeepAliveIntervalMs != 0) {
        KeepAliveIntervalMs = other.KeepAliveIntervalMs;
      }
      if (other.SessionTimeoutMs != 0) {
        SessionTimeoutMs = other.SessionTimeoutMs;
      }
      if (other.MaxReconnectionIntervalMs != 0) {
        MaxReconnectionIntervalMs = other.MaxReconnectionIntervalMs;
      }
      if (other.OperationTimeoutMs != 0) {
        OperationTimeoutMs = other.OperationTimeoutMs;
      }
      if (other.MainChannel != 0) {
        MainChannel = other.MainChannel;
      }
      if (other.rootDeviceInfo_ != null) {
        if (rootDeviceInfo_ == null) {
          RootDeviceInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDeviceInfo();
        }
        RootDeviceInfo.MergeFrom(other.RootDeviceInfo);
      }
      if (other.programTransformConfig_ != null) {
        if (programTransformConfig_ == null) {
          ProgramTransformConfig = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramTransformConfigExtensionOneOf();
        }
        ProgramTransformConfig.MergeFrom(other.ProgramTransformConfig);
      }
      if (other.programDownloadConfig_ != null) {
        if (programDownloadConfig_ == null) {
          ProgramDownloadConfig = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramDownloadConfig();
        }
        ProgramDownloadConfig.MergeFrom(other.ProgramDownloadConfig);
      }
      if (other.programUploadConfig_ != null) {
        if (programUploadConfig_ == null) {
          ProgramUploadConfig = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadConfig();
        }
        ProgramUploadConfig.MergeFrom(other.ProgramUploadConfig);
      }
      if (other.userIdentityConfig_ != null) {
        if (userIdentityConfig_ == null) {
          UserIdentityConfig = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaUserIdentityConfigOneOf();
        }
        UserIdentityConfig.MergeFrom(other.UserIdentityConfig);
      }
      if (other.deviceAvailabilityConfig_ != null) {
        if (deviceAvailabilityConfig_ == null) {
          DeviceAvailabilityConfig = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DeviceAvailabilityConfigExtensionOneOf();
        }
        DeviceAvailabilityConfig.MergeFrom(other.DeviceAvailabilityConfig);
      }
      // UnknownFieldSet.MergeFrom returns the combined set, which has to be assigned back because
      // _unknownFields may start out null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Library entry point that reads the stream and passes each tag to InternalMergeFrom; the
      // values read are merged into what this instance already holds rather than replacing it.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop; until then every
      // occurrence is processed, so a field that appears twice is handled twice.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Tags not listed below, including a known field number sent with a different wire
            // type, are stored instead of dropped so they can be written back out.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // The nested message is created only when absent, so a second occurrence of tag 10 in
            // the input merges into the first instead of replacing it.
            if (base_ == null) {
              Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo();
            }
            // Reads the length prefix and parses that many bytes into base_, the same object the
            // Base property now holds.
            input.ReadMessage(base_);
            break;
          }
          case 18: {
            if (endpoint_ == null) {
              Endpoint = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaEndpointDescriptor();
            }
            input.ReadMessage(endpoint_);
            break;
          }
          case 24: {
            // For scalars the last occurrence in the input wins, because each read simply
            // overwrites the field.
            KeepAliveIntervalMs = input.ReadInt32();
            break;
          }
          case 32: {
            SessionTimeoutMs = input.ReadInt32();
            break;
          }
          case 40: {
            MaxReconnectionIntervalMs = input.ReadInt32();
            break;
          }
          case 48: {
            OperationTimeoutMs = input.ReadInt32();
            break;
          }
          case 56: {
            MainChannel = input.ReadInt32();
            break;
          }
          case 66: {
            if (rootDeviceInfo_ == null) {
              RootDeviceInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDeviceInfo();
            }
            input.ReadMessage(rootDeviceInfo_);
            break;
          }
          case 74: {
            if (programTransformConfig_ == null) {
              ProgramTransformConfig = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramTransformConfigExtensionOneOf();
            }
            input.ReadMessage(programTransformConfig_);
            break;
          }
          case 82: {
            if (programDownloadConfig_ == null) {
              ProgramDownloadConfig = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramDownloadConfig();
            }
            input.ReadMessage(programDownloadConfig_);
            break;
          }
          case 90: {
            if (programUploadConfig_ == null) {
              ProgramUploadConfig = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadConfig();
            }
            input.ReadMessage(programUploadConfig_);
            break;
          }
          case 98: {
            if (userIdentityConfig_ == null) {
              UserIdentityConfig = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaUserIdentityConfigOneOf();
            }
            input.ReadMessage(userIdentityConfig_);
            break;
          }
          case 106: {
            // Same create-then-merge pattern as tag 10; tag 106 is field 13 with wire type 2.
            if (deviceAvailabilityConfig_ == null) {
              DeviceAvailabilityConfig = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DeviceAvailabilityConfigExtensionOneOf();
            }
            input.ReadMessage(deviceAvailabilityConfig_);
            break;
          }
        }
      }
    }
  }

  #endregion

}

#endregion Designer generated code
