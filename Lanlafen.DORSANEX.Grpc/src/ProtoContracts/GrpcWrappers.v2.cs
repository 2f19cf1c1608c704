/*
 * Defines two protobuf message types used as gRPC contracts: a Heidenhain NCK driver
 * configuration, and the password entry that the configuration holds in a repeated field. Each
 * class serializes itself through InternalWriteTo, sizes itself with CalculateSize, and parses
 * through InternalMergeFrom. The static Parser and the CodedInputStream overload of MergeFrom both
 * reach InternalMergeFrom. The configuration nests HeidenhainPasswordInfo through a shared
 * FieldCodec, so its write, size and read paths hand each password entry to that class's own
 * methods. Unset message fields stay null and an unset enum stays zero, and neither is written.
 * Fields with tags this code does not handle are kept in an unknown-field set and written back
 * out.
 */
using System;
using Grpc.Core;
using Lanlafen.DORSANEX.Contracts;
using PB = Lanlafen.DORSANEX.Grpc.ProtoContracts;

namespace Lanlafen.DORSANEX.Grpc.ProtoContracts
{
  /// <summary>
  /// Message whose fields are numbered 1 to 10 by the constants below. Eight are singular (seven
  /// nested messages and one enum) and two are repeated lists of nested messages.
  /// </summary>
  [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class HeidenhainNCKDriverConfigurationInfo : Google.Protobuf.IMessage<HeidenhainNCKDriverConfigurationInfo>,
    Google.Protobuf.IMessage, IEquatable<HeidenhainNCKDriverConfigurationInfo>,
    Google.Protobuf.IDeepCloneable<HeidenhainNCKDriverConfigurationInfo>, Google.Protobuf.IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory gives each parse a fresh empty instance, which InternalMergeFrom
    /// then fills.
    /// </summary>
    private static readonly Google.Protobuf.MessageParser<HeidenhainNCKDriverConfigurationInfo> _parser =
        new Google.Protobuf.MessageParser<HeidenhainNCKDriverConfigurationInfo>(() => new HeidenhainNCKDriverConfigurationInfo());

    /// <summary>
    /// Codec for the Passwords list. 66 is the wire tag: field number 8 shifted left three bits
    /// plus wire type 2 (length-delimited), so 8*8+2. It must match the case label in
    /// InternalMergeFrom, or entries would be read as unknown fields.
    /// </summary>
    private static readonly Google.Protobuf.FieldCodec<HeidenhainPasswordInfo> _repeated_passwords_codec =
        Google.Protobuf.FieldCodec.ForMessage(66u, HeidenhainPasswordInfo.Parser);

    /// <summary>
    /// Codec for SnapshotLocations, built the same way: field 10 with wire type 2 gives 10*8+2 =
    /// 82.
    /// </summary>
    private static readonly Google.Protobuf.FieldCodec<HeidenhainSnapshotLocationInfo> _repeated_snapshotLocations_codec =
        Google.Protobuf.FieldCodec.ForMessage(82u, HeidenhainSnapshotLocationInfo.Parser);

    /// <summary>
    /// Holds fields read with tags that no case handles. It stays null until the first such field
    /// arrives, and keeping it lets those fields survive a parse-and-write round trip.
    /// </summary>
    private Google.Protobuf.UnknownFieldSet _unknownFields;

    /// <summary>
    /// Schema field numbers. Each wire tag used below is one of these numbers times 8 plus the wire
    /// type.
    /// </summary>
    public const int BaseFieldNumber = 1;
    public const int HostFieldNumber = 2;
    public const int TcpPortFieldNumber = 3;
    public const int RpcPortFieldNumber = 4;
    public const int CncTypeFieldNumber = 5;
    public const int MasterPasswordFieldNumber = 6;
    public const int PlcPasswordFieldNumber = 7;
    public const int PasswordsFieldNumber = 8;
    public const int DefaultProgramsFolderFieldNumber = 9;
    public const int SnapshotLocationsFieldNumber = 10;

    /// <summary>
    /// Singular message fields are null when unset. Null means the field is absent on the wire,
    /// which differs from an empty nested message that is present.
    /// </summary>
    private DriverConfigurationInfo base_;
    private NullableString host_;
    private NullableString tcpPort_;
    private NullableString rpcPort_;
    /// <summary>
    /// Enum field in which value 0 counts as unset: it is not written, not sized, not hashed, and
    /// not merged over an existing value.
    /// </summary>
    private HeidenhainCncTypeEnum cncType_;
    private NullableString masterPassword_;
    private NullableString plcPassword_;
    private NullableString defaultProgramsFolder_;

    public static Google.Protobuf.MessageParser<HeidenhainNCKDriverConfigurationInfo> Parser
    {
      get => _parser;
    }

    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
    {
      // Looks the descriptor up by position in the file descriptor's message list, so this index
      // has to follow the order of messages in that descriptor.
      get => ContractsReflection.Descriptor.MessageTypes[84];
    }

    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
    {
      get => Descriptor;
    }

    public HeidenhainNCKDriverConfigurationInfo()
    {
    }

    /// <summary>
    /// Deep copy: each nested message is cloned rather than shared, so editing the copy's Host
    /// leaves the source untouched. The enum is a value and is copied directly. A null argument
    /// throws NullReferenceException at the first field access.
    /// </summary>
    public HeidenhainNCKDriverConfigurationInfo(HeidenhainNCKDriverConfigurationInfo other) : this()
    {
      base_ = other.base_ != null ? other.base_.Clone() : null;
      host_ = other.host_ != null ? other.host_.Clone() : null;
      tcpPort_ = other.tcpPort_ != null ? other.tcpPort_.Clone() : null;
      rpcPort_ = other.rpcPort_ != null ? other.rpcPort_.Clone() : null;
      cncType_ = other.cncType_;
      masterPassword_ = other.masterPassword_ != null ? other.masterPassword_.Clone() : null;
      plcPassword_ = other.plcPassword_ != null ? other.plcPassword_.Clone() : null;
      // The lists are readonly and initialized at declaration, so they are never null and can be
      // cloned without a check.
      passwords_ = other.passwords_.Clone();
      defaultProgramsFolder_ = other.defaultProgramsFolder_ != null ? other.defaultProgramsFolder_.Clone() : null;
      snapshotLocations_ = other.snapshotLocations_.Clone();
      _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    public HeidenhainNCKDriverConfigurationInfo Clone()
    {
      return new HeidenhainNCKDriverConfigurationInfo(this);
    }

    /// <summary>
    /// Setters accept null, which clears the field so that it is neither written nor counted in the
    /// size.
    /// </summary>
    public DriverConfigurationInfo? Base
    {
      get => base_;
      set => base_ = value;
    }

    public NullableString? Host
    {
      get => host_;
      set => host_ = value;
    }

    public NullableString? TcpPort
    {
      get => tcpPort_;
      set => tcpPort_ = value;
    }

    public NullableString? RpcPort
    {
      get => rpcPort_;
      set => rpcPort_ = value;
    }

    public HeidenhainCncTypeEnum CncType
    {
      get => cncType_;
      set => cncType_ = value;
    }

    public NullableString? MasterPassword
    {
      get => masterPassword_;
      set => masterPassword_ = value;
    }

    public NullableString? PlcPassword
    {
      get => plcPassword_;
      set => plcPassword_ = value;
    }

    /// <summary>
    /// Has no setter, so callers add to or clear the existing list. That keeps the list non-null
    /// for writing, sizing and merging.
    /// </summary>
    public Google.Protobuf.Collections.RepeatedField<HeidenhainPasswordInfo> Passwords
    {
      get => passwords_;
    }
    private readonly Google.Protobuf.Collections.RepeatedField<HeidenhainPasswordInfo> passwords_ =
        new Google.Protobuf.Collections.RepeatedField<HeidenhainPasswordInfo>();

    public NullableString? DefaultProgramsFolder
    {
      get => defaultProgramsFolder_;
      set => defaultProgramsFolder_ = value;
    }

    public Google.Protobuf.Collections.RepeatedField<HeidenhainSnapshotLocationInfo> SnapshotLocations
    {
      get => snapshotLocations_;
    }
    private readonly Google.Protobuf.Collections.RepeatedField<HeidenhainSnapshotLocationInfo> snapshotLocations_ =
        new Google.Protobuf.Collections.RepeatedField<HeidenhainSnapshotLocationInfo>();

    public override bool Equals(object other)
    {
      return Equals(other as HeidenhainNCKDriverConfigurationInfo);
    }

    /// <summary>
    /// Compares field by field in schema order and returns at the first difference. object.Equals
    /// treats two nulls as equal and otherwise defers to the nested type's Equals. Unknown fields
    /// take part too, so two messages that differ only in unrecognized data are not equal.
    /// </summary>
    public bool Equals(HeidenhainNCKDriverConfigurationInfo other)
    {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Base, other.Base)) return false;
      if (!object.Equals(Host, other.Host)) return false;
      if (!object.Equals(TcpPort, other.TcpPort)) return false;
      if (!object.Equals(RpcPort, other.RpcPort)) return false;
      if (CncType != other.CncType) return false;
      if (!object.Equals(MasterPassword, other.MasterPassword)) return false;
      if (!object.Equals(PlcPassword, other.PlcPassword)) return false;
      // RepeatedField equality compares the count and then each element in order, so the same
      // entries in a different order are unequal.
      if (!passwords_.Equals(other.passwords_)) return false;
      if (!object.Equals(DefaultProgramsFolder, other.DefaultProgramsFolder)) return false;
      if (!snapshotLocations_.Equals(other.snapshotLocations_)) return false;
      return object.Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// XORs field hashes into a seed of 1, skipping unset fields. Messages that Equals treats as
    /// equal therefore have the same set fields and the same hash.
    /// </summary>
    public override int GetHashCode()
    {
      int hash = 1;
      if (base_ != null) hash ^= Base.GetHashCode();
      if (host_ != null) hash ^= Host.GetHashCode();
      if (tcpPort_ != null) hash ^= TcpPort.GetHashCode();
      if (rpcPort_ != null) hash ^= RpcPort.GetHashCode();
      if (CncType != 0) hash ^= CncType.GetHashCode();
      if (masterPassword_ != null) hash ^= MasterPassword.GetHashCode();
      if (plcPassword_ != null) hash ^= PlcPassword.GetHashCode();
      // Lists are always mixed in, even when empty, because they are never null.
      hash ^= passwords_.GetHashCode();
      if (defaultProgramsFolder_ != null) hash ^= DefaultProgramsFolder.GetHashCode();
      hash ^= snapshotLocations_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    /// <summary>
    /// Renders the message as JSON for debugging; the DebuggerDisplay attribute on the class shows
    /// this same text.
    /// </summary>
    public override string ToString()
    {
      return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Public write entry point; WriteRawMessage routes to InternalWriteTo through the
    /// IBufferMessage path.
    /// </summary>
    public void WriteTo(Google.Protobuf.CodedOutputStream output)
    {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes set fields in ascending field number, each as a tag followed by its content. For
    /// example, a set Host writes tag 18 (2*8+2) and then the nested message with its length
    /// prefix. Each list writes one tag per element through its codec and writes nothing when
    /// empty. Unknown fields are written last.
    /// </summary>
    void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output)
    {
      if (base_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Base);
      }
      if (host_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(Host);
      }
      if (tcpPort_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(TcpPort);
      }
      if (rpcPort_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(RpcPort);
      }
      if (CncType != 0) {
        // 40 is 5*8+0, the varint wire type, because the enum is sent as its integer value.
        output.WriteRawTag(40);
        output.WriteEnum((int) CncType);
      }
      if (masterPassword_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(MasterPassword);
      }
      if (plcPassword_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(PlcPassword);
      }
      // Passwords falls between fields 7 and 9, which keeps the output in field-number order.
      passwords_.WriteTo(ref output, _repeated_passwords_codec);
      if (defaultProgramsFolder_ != null) {
        output.WriteRawTag(74);
        output.WriteMessage(DefaultProgramsFolder);
      }
      snapshotLocations_.WriteTo(ref output, _repeated_snapshotLocations_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must return exactly the byte count that InternalWriteTo produces. Each singular field adds 1
    /// for its tag: every field number here is at most 15, so each tag fits in one varint byte.
    /// ComputeMessageSize then adds the nested message's length prefix and body.
    /// </summary>
    public int CalculateSize()
    {
      int size = 0;
      if (base_ != null) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(Base);
      }
      if (host_ != null) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(Host);
      }
      if (tcpPort_ != null) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(TcpPort);
      }
      if (rpcPort_ != null) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(RpcPort);
      }
      if (CncType != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeEnumSize((int) CncType);
      }
      if (masterPassword_ != null) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(MasterPassword);
      }
      if (plcPassword_ != null) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(PlcPassword);
      }
      // The codec counts one tag byte plus the length-prefixed size for each element, and returns
      // 0 for an empty list.
      size += passwords_.CalculateSize(_repeated_passwords_codec);
      if (defaultProgramsFolder_ != null) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(DefaultProgramsFolder);
      }
      size += snapshotLocations_.CalculateSize(_repeated_snapshotLocations_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Merges another message into this one. Nested messages are merged field by field rather than
    /// replaced, lists are appended, so merging the same source twice duplicates entries. The enum
    /// is taken only when the source's is non-zero, and unknown fields are combined. A null
    /// argument does nothing.
    /// </summary>
    public void MergeFrom(HeidenhainNCKDriverConfigurationInfo other)
    {
      if (other == null) {
        return;
      }
      if (other.base_ != null) {
        // Creates an empty target first so there is an instance to merge into; the source's nested
        // object itself is never stored here.
        if (base_ == null) {
          Base = new DriverConfigurationInfo();
        }
        Base.MergeFrom(other.Base);
      }
      if (other.host_ != null) {
        if (host_ == null) {
          Host = new NullableString();
        }
        Host.MergeFrom(other.Host);
      }
      if (other.tcpPort_ != null) {
        if (tcpPort_ == null) {
          TcpPort = new NullableString();
        }
        TcpPort.MergeFrom(other.TcpPort);
      }
      if (other.rpcPort_ != null) {
        if (rpcPort_ == null) {
          RpcPort = new NullableString();
        }
        RpcPort.MergeFrom(other.RpcPort);
      }
      // A zero enum in the source cannot reset a value already set here.
      if (other.CncType != 0) {
        CncType = other.CncType;
      }
      if (other.masterPassword_ != null) {
        if (masterPassword_ == null) {
          MasterPassword = new NullableString();
        }
        MasterPassword.MergeFrom(other.MasterPassword);
      }
      if (other.plcPassword_ != null) {
        if (plcPassword_ == null) {
          PlcPassword = new NullableString();
        }
        PlcPassword.MergeFrom(other.PlcPassword);
      }
      passwords_.Add(other.passwords_);
      if (other.defaultProgramsFolder_ != null) {
        if (defaultProgramsFolder_ == null) {
          DefaultProgramsFolder = new NullableString();
        }
        DefaultProgramsFolder.MergeFrom(other.DefaultProgramsFolder);
      }
      snapshotLocations_.Add(other.snapshotLocations_);
      _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Stream entry point; ReadRawMessage routes to InternalMergeFrom.
    /// </summary>
    public void MergeFrom(Google.Protobuf.CodedInputStream input)
    {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0, which marks the end of this message's bytes. A singular
    /// message field seen more than once is merged into the existing instance instead of replacing
    /// it. This follows protobuf's rule for repeated occurrences of a singular message field.
    /// </summary>
    void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input)
    {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // Unrecognized tags go into _unknownFields rather than being dropped. That includes a
          // known field number arriving with another wire type, such as tag 8 for field 1 as a
          // varint.
          default:
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            if (base_ == null) {
              Base = new DriverConfigurationInfo();
            }
            input.ReadMessage(Base);
            break;
          }
          case 18: {
            if (host_ == null) {
              Host = new NullableString();
            }
            input.ReadMessage(Host);
            break;
          }
          case 26: {
            if (tcpPort_ == null) {
              TcpPort = new NullableString();
            }
            input.ReadMessage(TcpPort);
            break;
          }
          case 34: {
            if (rpcPort_ == null) {
              RpcPort = new NullableString();
            }
            input.ReadMessage(RpcPort);
            break;
          }
          case 40: {
            // The raw integer is cast without a range check, so values outside the enum's defined
            // names are kept as they are.
            CncType = (HeidenhainCncTypeEnum) input.ReadEnum();
            break;
          }
          case 50: {
            if (masterPassword_ == null) {
              MasterPassword = new NullableString();
            }
            input.ReadMessage(MasterPassword);
            break;
          }
          case 58: {
            if (plcPassword_ == null) {
              PlcPassword = new NullableString();
            }
            input.ReadMessage(PlcPassword);
            break;
          }
          case 66: {
            // Adds one entry per occurrence of tag 66, so entries accumulate in wire order across
            // occurrences.
            passwords_.AddEntriesFrom(ref input, _repeated_passwords_codec);
            break;
          }
          case 74: {
            if (defaultProgramsFolder_ == null) {
              DefaultProgramsFolder = new NullableString();
            }
            input.ReadMessage(DefaultProgramsFolder);
            break;
          }
          case 82: {
            snapshotLocations_.AddEntriesFrom(ref input, _repeated_snapshotLocations_codec);
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Message with two optional nested fields, numbered 1 and 2; it is the element type of the
  /// configuration's Passwords list.
  /// </summary>
  [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class HeidenhainPasswordInfo : Google.Protobuf.IMessage<HeidenhainPasswordInfo>,
    Google.Protobuf.IMessage, IEquatable<HeidenhainPasswordInfo>,
    Google.Protobuf.IDeepCloneable<HeidenhainPasswordInfo>, Google.Protobuf.IBufferMessage
  {
    /// <summary>
    /// Shared parser; the configuration's password codec uses it to read each list element.
    /// </summary>
    private static readonly Google.Protobuf.MessageParser<HeidenhainPasswordInfo> _parser =
        new Google.Protobuf.MessageParser<HeidenhainPasswordInfo>(() => new HeidenhainPasswordInfo());

    /// <summary>
    /// Null until a field with an unhandled tag is read; it is kept for round trips as in the
    /// configuration message.
    /// </summary>
    private Google.Protobuf.UnknownFieldSet _unknownFields;

    public const int AccessModeFieldNumber = 1;
    public const int PasswordFieldNumber = 2;

    /// <summary>
    /// Both fields are null when unset and are then omitted from the output and from the size.
    /// </summary>
    private NullableString accessMode_;
    private NullableString password_;

    public static Google.Protobuf.MessageParser<HeidenhainPasswordInfo> Parser
    {
      get => _parser;
    }

    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
    {
      get => ContractsReflection.Descriptor.MessageTypes[85];
    }

    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
    {
      get => Descriptor;
    }

    public HeidenhainPasswordInfo()
    {
    }

    /// <summary>
    /// Deep copy of both nested fields and the unknown-field set, so the clone shares no mutable
    /// state with the source.
    /// </summary>
    public HeidenhainPasswordInfo(HeidenhainPasswordInfo other) : this()
    {
      accessMode_ = other.accessMode_ != null ? other.accessMode_.Clone() : null;
      password_ = other.password_ != null ? other.password_.Clone() : null;
      _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    public HeidenhainPasswordInfo Clone()
    {
      return new HeidenhainPasswordInfo(this);
    }

    public NullableString? AccessMode
    {
      get => accessMode_;
      set => accessMode_ = value;
    }

    public NullableString? Password
    {
      get => password_;
      set => password_ = value;
    }

    public override bool Equals(object other)
    {
      return Equals(other as HeidenhainPasswordInfo);
    }

    /// <summary>
    /// Same scheme as the configuration message: it compares AccessMode, then Password, then
    /// unknown fields, stopping at the first difference.
    /// </summary>
    public bool Equals(HeidenhainPasswordInfo other)
    {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(AccessMode, other.AccessMode)) return false;
      if (!object.Equals(Password, other.Password)) return false;
      return object.Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Seeds with 1 and skips null fields, so it agrees with Equals.
    /// </summary>
    public override int GetHashCode()
    {
      int hash = 1;
      if (accessMode_ != null) hash ^= AccessMode.GetHashCode();
      if (password_ != null) hash ^= Password.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    public override string ToString()
    {
      return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(Google.Protobuf.CodedOutputStream output)
    {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Tags 10 and 18 are fields 1 and 2 with wire type 2. When this object is an entry in the
    /// configuration's list, the outer codec writes tag 66 and a length prefix around these bytes.
    /// </summary>
    void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output)
    {
      if (accessMode_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(AccessMode);
      }
      if (password_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(Password);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// One tag byte plus the length-prefixed nested size for each set field, matching
    /// InternalWriteTo byte for byte.
    /// </summary>
    public int CalculateSize()
    {
      int size = 0;
      if (accessMode_ != null) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(AccessMode);
      }
      if (password_ != null) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(Password);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Merges each nested field into an existing or new instance instead of replacing it. A null
    /// argument does nothing.
    /// </summary>
    public void MergeFrom(HeidenhainPasswordInfo other)
    {
      if (other == null) {
        return;
      }
      if (other.accessMode_ != null) {
        if (accessMode_ == null) {
          AccessMode = new NullableString();
        }
        AccessMode.MergeFrom(other.AccessMode);
      }
      if (other.password_ != null) {
        if (password_ == null) {
          Password = new NullableString();
        }
        Password.MergeFrom(other.Password);
      }
      _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(Google.Protobuf.CodedInputStream input)
    {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Loops until ReadTag returns 0 at the end of this entry's length-limited bytes. Repeated
    /// occurrences of a field are merged into the same nested instance, and other tags go to the
    /// unknown-field set.
    /// </summary>
    void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input)
    {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          default:
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            if (accessMode_ == null) {
              AccessMode = new NullableString();
            }
            input.ReadMessage(AccessMode);
            break;
          }
          case 18: {
            if (password_ == null) {
              Password = new NullableString();
            }
            input.ReadMessage(Password);
            break;
          }
        }
      }
    }
  }
}
