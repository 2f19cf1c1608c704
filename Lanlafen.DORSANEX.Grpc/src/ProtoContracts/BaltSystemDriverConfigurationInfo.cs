/*
 * Defines three protobuf message classes. BaltSystemDriverConfigurationInfo holds a
 * DriverConfigurationInfo sub-message, four NullableString sub-messages and an int32.
 * BaltSystemDriverStructureInfo holds a DriverStructureInfo sub-message and a list of
 * BaltSystemProcessDescriptionInfo entries, each of which holds an int32 and a list of
 * NullableString. In every class the static Parser creates an empty instance, InternalMergeFrom
 * fills it tag by tag, InternalWriteTo emits set fields in field-number order, and CalculateSize
 * predicts exactly those bytes. Sub-messages count as set when non-null, int32 fields when
 * non-zero, and lists are never null but may be empty.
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
  /// Five of the six fields are sub-messages, where null means unset. LogRetentionFiles is an int32
  /// where zero means unset, so a zero sent by a peer cannot be told apart from an absent field.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class BaltSystemDriverConfigurationInfo : pb::IMessage<BaltSystemDriverConfigurationInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared factory behind Parser: each parse starts from a fresh empty instance made by this
    /// lambda, and InternalMergeFrom then runs on it.
    /// </summary>
    private static readonly pb::MessageParser<BaltSystemDriverConfigurationInfo> _parser = new pb::MessageParser<BaltSystemDriverConfigurationInfo>(() => new BaltSystemDriverConfigurationInfo());
    /// <summary>
    /// Keeps fields whose tags InternalMergeFrom does not recognize. It stays null until the first
    /// such field arrives, and every method here checks for null before using it.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Entry point for parsing: calls such as ParseFrom on this parser build a new message from
    /// bytes or a stream.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<BaltSystemDriverConfigurationInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Returns entry 4 of the message list in ContractsReflection.Descriptor. Reflection, JSON
      // formatting and ToString rely on that entry describing this class, so the index must follow
      // any reordering of that list.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[4]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BaltSystemDriverConfigurationInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BaltSystemDriverConfigurationInfo(BaltSystemDriverConfigurationInfo other) : this() {
      // Deep copy: each sub-message is cloned, so later edits to the copy never reach the source,
      // and a null field stays null, so presence carries over. The constructor dereferences other
      // and therefore needs a non-null argument.
      base_ = other.base_ != null ? other.base_.Clone() : null;
      monitoringFolder_ = other.monitoringFolder_ != null ? other.monitoringFolder_.Clone() : null;
      host_ = other.host_ != null ? other.host_.Clone() : null;
      username_ = other.username_ != null ? other.username_.Clone() : null;
      password_ = other.password_ != null ? other.password_.Clone() : null;
      // An int32 is copied by value and shares nothing with the source.
      logRetentionFiles_ = other.logRetentionFiles_;
      // Unknown fields are cloned too, so the copy serializes to the same bytes as the source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BaltSystemDriverConfigurationInfo Clone() {
      return new BaltSystemDriverConfigurationInfo(this);
    }

    /// <summary>Field number for the "Base" field.</summary>
    public const int BaseFieldNumber = 1;
    /// <summary>
    /// Null means unset: InternalWriteTo and CalculateSize skip it, and MergeFrom and
    /// InternalMergeFrom create it on demand.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo base_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo Base {
      get { return base_; }
      // Assigning null clears the field, so it is no longer written or hashed.
      set {
        base_ = value;
      }
    }

    /// <summary>Field number for the "MonitoringFolder" field.</summary>
    public const int MonitoringFolderFieldNumber = 2;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString monitoringFolder_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString MonitoringFolder {
      get { return monitoringFolder_; }
      set {
        monitoringFolder_ = value;
      }
    }

    /// <summary>Field number for the "Host" field.</summary>
    public const int HostFieldNumber = 3;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString host_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString Host {
      get { return host_; }
      set {
        host_ = value;
      }
    }

    /// <summary>Field number for the "Username" field.</summary>
    public const int UsernameFieldNumber = 4;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString username_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString Username {
      get { return username_; }
      set {
        username_ = value;
      }
    }

    /// <summary>Field number for the "Password" field.</summary>
    public const int PasswordFieldNumber = 5;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString password_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString Password {
      get { return password_; }
      set {
        password_ = value;
      }
    }

    /// <summary>Field number for the "LogRetentionFiles" field.</summary>
    public const int LogRetentionFilesFieldNumber = 6;
    /// <summary>
    /// Zero is the proto3 default and doubles as unset. A zero is not written, not hashed, and
    /// never copied over a non-zero value by MergeFrom.
    /// </summary>
    private int logRetentionFiles_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int LogRetentionFiles {
      get { return logRetentionFiles_; }
      set {
        logRetentionFiles_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The cast yields null for any other type, which the typed overload turns into false.
      return Equals(other as BaltSystemDriverConfigurationInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(BaltSystemDriverConfigurationInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal and a null versus an empty sub-message as unequal,
      // so an unset field only matches an unset field. The comparison stops at the first differing
      // field.
      if (!object.Equals(Base, other.Base)) return false;
      if (!object.Equals(MonitoringFolder, other.MonitoringFolder)) return false;
      if (!object.Equals(Host, other.Host)) return false;
      if (!object.Equals(Username, other.Username)) return false;
      if (!object.Equals(Password, other.Password)) return false;
      if (LogRetentionFiles != other.LogRetentionFiles) return false;
      // Unknown fields count toward equality: two messages with identical known fields but
      // different unrecognized data compare unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each set field. Unset fields are skipped, so an empty
      // message hashes to 1, and equal messages always hash alike.
      int hash = 1;
      if (base_ != null) hash ^= Base.GetHashCode();
      if (monitoringFolder_ != null) hash ^= MonitoringFolder.GetHashCode();
      if (host_ != null) hash ^= Host.GetHashCode();
      if (username_ != null) hash ^= Username.GetHashCode();
      if (password_ != null) hash ^= Password.GetHashCode();
      if (LogRetentionFiles != 0) hash ^= LogRetentionFiles.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON text; the class's DebuggerDisplay attribute shows this string
      // in the debugger.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo below, so all per-field logic lives there.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // A tag is the field number shifted left by three, OR'd with the wire type. Field 1,
      // length-delimited, gives (1 << 3) | 2 = 10. Fields 2 to 5 give 18, 26, 34 and 42.
      if (base_ != null) {
        output.WriteRawTag(10);
        // WriteMessage puts the nested message's byte length before its contents.
        output.WriteMessage(Base);
      }
      if (monitoringFolder_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(MonitoringFolder);
      }
      if (host_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(Host);
      }
      if (username_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(Username);
      }
      if (password_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(Password);
      }
      if (LogRetentionFiles != 0) {
        // Field 6 with varint wire type 0 gives (6 << 3) | 0 = 48.
        output.WriteRawTag(48);
        output.WriteInt32(LogRetentionFiles);
      }
      if (_unknownFields != null) {
        // Unrecognized fields are written last, after every known field.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must count exactly the bytes InternalWriteTo emits, because an enclosing message writes
      // this value as the length prefix; changing one method without the other breaks the
      // encoding. Every field number here is below 16, so each tag fits in the single byte counted
      // as 1.
      int size = 0;
      if (base_ != null) {
        // ComputeMessageSize covers the nested message's length prefix plus its own size.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Base);
      }
      if (monitoringFolder_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(MonitoringFolder);
      }
      if (host_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Host);
      }
      if (username_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Username);
      }
      if (password_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Password);
      }
      if (LogRetentionFiles != 0) {
        // Varint size grows with magnitude. A value of 5 costs 1 + 1 = 2 bytes and 300 costs 1 + 2
        // = 3. Any negative value is sign-extended to ten bytes, so -1 costs 1 + 10 = 11.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(LogRetentionFiles);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(BaltSystemDriverConfigurationInfo other) {
      // A null source is ignored and leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Sub-messages are merged field by field rather than replaced. An empty target is created
      // first, values set in other.Base overwrite it, and values unset there survive. If this.Host
      // is set and other.Host is null, Host is left as it is.
      if (other.base_ != null) {
        if (base_ == null) {
          Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo();
        }
        Base.MergeFrom(other.Base);
      }
      if (other.monitoringFolder_ != null) {
        if (monitoringFolder_ == null) {
          MonitoringFolder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        MonitoringFolder.MergeFrom(other.MonitoringFolder);
      }
      if (other.host_ != null) {
        if (host_ == null) {
          Host = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        Host.MergeFrom(other.Host);
      }
      if (other.username_ != null) {
        if (username_ == null) {
          Username = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        Username.MergeFrom(other.Username);
      }
      if (other.password_ != null) {
        if (password_ == null) {
          Password = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        Password.MergeFrom(other.Password);
      }
      // Only a non-zero source overwrites. With this at 7, a source of 0 keeps 7 and a source of 3
      // gives 3.
      if (other.LogRetentionFiles != 0) {
        LogRetentionFiles = other.LogRetentionFiles;
      }
      // Unknown fields from both messages are combined into one set.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage runs InternalMergeFrom on this instance, so reading into a message that
      // already holds data merges into it rather than replacing it.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, or at the end of the current nested message's
      // length, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed below lands here, including a known field number with an
            // unexpected wire type. For example, field 6 sent length-delimited arrives as (6 << 3)
            // | 2 = 50, not 48, and is kept as an unknown field instead of filling
            // LogRetentionFiles.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A repeated tag 10 merges into the existing Base instead of replacing it, as
            // MergeFrom does; the other sub-message cases below behave the same way.
            if (base_ == null) {
              Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo();
            }
            input.ReadMessage(Base);
            break;
          }
          case 18: {
            if (monitoringFolder_ == null) {
              MonitoringFolder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(MonitoringFolder);
            break;
          }
          case 26: {
            if (host_ == null) {
              Host = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(Host);
            break;
          }
          case 34: {
            if (username_ == null) {
              Username = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(Username);
            break;
          }
          case 42: {
            if (password_ == null) {
              Password = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(Password);
            break;
          }
          case 48: {
            // If the tag appears more than once, the last value read wins. A zero read here still
            // leaves the field counted as unset on output.
            LogRetentionFiles = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Pairs an optional DriverStructureInfo sub-message with an ordered list of
  /// BaltSystemProcessDescriptionInfo entries. The list always exists; when empty it writes
  /// nothing.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class BaltSystemDriverStructureInfo : pb::IMessage<BaltSystemDriverStructureInfo>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<BaltSystemDriverStructureInfo> _parser = new pb::MessageParser<BaltSystemDriverStructureInfo>(() => new BaltSystemDriverStructureInfo());
    /// <summary>
    /// Same role as in the class above: null until an unrecognized tag is read.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<BaltSystemDriverStructureInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Entry 5 of the same descriptor list, which must stay aligned with this class.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[5]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BaltSystemDriverStructureInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BaltSystemDriverStructureInfo(BaltSystemDriverStructureInfo other) : this() {
      base_ = other.base_ != null ? other.base_.Clone() : null;
      // The list is cloned along with its message elements, so the copy can be edited without
      // touching the source's list.
      processes_ = other.processes_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BaltSystemDriverStructureInfo Clone() {
      return new BaltSystemDriverStructureInfo(this);
    }

    /// <summary>Field number for the "Base" field.</summary>
    public const int BaseFieldNumber = 1;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo base_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo Base {
      get { return base_; }
      set {
        base_ = value;
      }
    }

    /// <summary>Field number for the "processes" field.</summary>
    public const int ProcessesFieldNumber = 2;
    /// <summary>
    /// Codec for the list: each element is written under tag 18 (field 2, length-delimited) and
    /// parsed with the element type's Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.BaltSystemProcessDescriptionInfo> _repeated_processes_codec
        = pb::FieldCodec.ForMessage(18, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.BaltSystemProcessDescriptionInfo.Parser);
    /// <summary>
    /// The field is readonly and the property has no setter, so callers add, remove or clear
    /// entries on this one list instead of assigning a new one.
    /// </summary>
    private readonly pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.BaltSystemProcessDescriptionInfo> processes_ = new pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.BaltSystemProcessDescriptionInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.BaltSystemProcessDescriptionInfo> Processes {
      get { return processes_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as BaltSystemDriverStructureInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(BaltSystemDriverStructureInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Base, other.Base)) return false;
      // RepeatedField equality compares counts and then elements pairwise in order, so the same
      // entries in a different order compare unequal.
      if(!processes_.Equals(other.processes_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (base_ != null) hash ^= Base.GetHashCode();
      // Always mixed in, since the list is never null; an empty list still contributes its own
      // hash.
      hash ^= processes_.GetHashCode();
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
      // Writes each element as its own tag-18 record in list order; an empty list writes nothing.
      processes_.WriteTo(ref output, _repeated_processes_codec);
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
      // Adds, per element, one tag byte, a length prefix and the element's size; the result is 0
      // for an empty list.
      size += processes_.CalculateSize(_repeated_processes_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(BaltSystemDriverStructureInfo other) {
      if (other == null) {
        return;
      }
      if (other.base_ != null) {
        if (base_ == null) {
          Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo();
        }
        Base.MergeFrom(other.Base);
      }
      // Appends the source entries after the existing ones without removing duplicates: a list of
      // two merged with a list of three gives five.
      processes_.Add(other.processes_);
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
            // Each tag-18 record appends one element. Records need not be adjacent, and they are
            // appended in the order they are read.
            processes_.AddEntriesFrom(ref input, _repeated_processes_codec);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Holds an int32 Number that counts as unset when zero, and an ordered list of NullableString
  /// messages.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class BaltSystemProcessDescriptionInfo : pb::IMessage<BaltSystemProcessDescriptionInfo>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<BaltSystemProcessDescriptionInfo> _parser = new pb::MessageParser<BaltSystemProcessDescriptionInfo>(() => new BaltSystemProcessDescriptionInfo());
    /// <summary>
    /// Null until an unrecognized tag is read, as in the other two classes.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<BaltSystemProcessDescriptionInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Entry 6 of the same descriptor list, which must stay aligned with this class.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[6]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BaltSystemProcessDescriptionInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BaltSystemProcessDescriptionInfo(BaltSystemProcessDescriptionInfo other) : this() {
      // Number is copied by value; the list is cloned as in the copy constructor above.
      number_ = other.number_;
      eventNames_ = other.eventNames_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BaltSystemProcessDescriptionInfo Clone() {
      return new BaltSystemProcessDescriptionInfo(this);
    }

    /// <summary>Field number for the "Number" field.</summary>
    public const int NumberFieldNumber = 1;
    private int number_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Number {
      get { return number_; }
      set {
        number_ = value;
      }
    }

    /// <summary>Field number for the "EventNames" field.</summary>
    public const int EventNamesFieldNumber = 2;
    /// <summary>
    /// Same scheme as the Processes list: tag 18 for field 2, one length-delimited record per
    /// element.
    /// </summary>
    private static readonly pb::FieldCodec<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString> _repeated_eventNames_codec
        = pb::FieldCodec.ForMessage(18, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString.Parser);
    private readonly pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString> eventNames_ = new pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString> EventNames {
      get { return eventNames_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as BaltSystemProcessDescriptionInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(BaltSystemProcessDescriptionInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Number != other.Number) return false;
      // Order-sensitive pairwise comparison of the two lists, element by element.
      if(!eventNames_.Equals(other.eventNames_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // A zero Number is skipped to match its unset meaning; the list hash is always mixed in.
      if (Number != 0) hash ^= Number.GetHashCode();
      hash ^= eventNames_.GetHashCode();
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
      if (Number != 0) {
        // Field 1 with varint wire type: (1 << 3) | 0 = 8.
        output.WriteRawTag(8);
        output.WriteInt32(Number);
      }
      eventNames_.WriteTo(ref output, _repeated_eventNames_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (Number != 0) {
        // Same varint sizing as LogRetentionFiles: a Number of 1 costs 2 bytes and any negative
        // Number costs 11.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Number);
      }
      size += eventNames_.CalculateSize(_repeated_eventNames_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(BaltSystemProcessDescriptionInfo other) {
      if (other == null) {
        return;
      }
      // Only a non-zero source Number overwrites the current value.
      if (other.Number != 0) {
        Number = other.Number;
      }
      // Names are appended, not merged: one existing name plus two from the source gives three.
      eventNames_.Add(other.eventNames_);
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
          case 8: {
            // The last occurrence of tag 8 in the input wins.
            Number = input.ReadInt32();
            break;
          }
          case 18: {
            // Each tag-18 record appends one NullableString to the list.
            eventNames_.AddEntriesFrom(ref input, _repeated_eventNames_codec);
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
