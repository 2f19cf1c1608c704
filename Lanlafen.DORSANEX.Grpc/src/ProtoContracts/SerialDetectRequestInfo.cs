/*
 * Holds a serial-port detection request as a protobuf message. It carries a nested
 * DetectRequestInfo, a driver kind enum and seven optional port settings, each wrapped in its own
 * message type so that "not supplied" (null) differs from a default value. Callers set the
 * properties, then WriteTo turns the object into wire bytes and Parser turns them back;
 * InternalWriteTo and InternalMergeFrom are where the library's raw write and read calls land.
 * CalculateSize must agree byte for byte with InternalWriteTo, because the library uses it to size
 * the length prefix when this message is nested in another. Fields the parser does not recognise
 * are kept in _unknownFields and written back after the known fields, so they survive a
 * read-modify-write round trip.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Lanlafen.DORSANEX.Grpc.ProtoContracts {

  /// <summary>
  /// Debuggers show the diagnostic JSON text from ToString instead of the bare type name.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class SerialDetectRequestInfo : pb::IMessage<SerialDetectRequestInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One shared parser; its factory gives each parse a fresh empty instance, which
    /// InternalMergeFrom then fills.
    /// </summary>
    private static readonly pb::MessageParser<SerialDetectRequestInfo> _parser = new pb::MessageParser<SerialDetectRequestInfo>(() => new SerialDetectRequestInfo());
    /// <summary>
    /// Holds fields read from the wire whose tags InternalMergeFrom does not handle; it stays null
    /// until the first such field arrives, and the code here tolerates that null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SerialDetectRequestInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Picks this message's descriptor by its position in the ContractsReflection message list,
      // so the index must stay in step with that list's order.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[171]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SerialDetectRequestInfo() {
    }

    /// <summary>
    /// Makes a deep copy. Each nested message is cloned so the copy shares no mutable object with
    /// other, a null field stays null, and the enum is copied by value.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SerialDetectRequestInfo(SerialDetectRequestInfo other) : this() {
      base_ = other.base_ != null ? other.base_.Clone() : null;
      driverType_ = other.driverType_;
      portName_ = other.portName_ != null ? other.portName_.Clone() : null;
      baudRate_ = other.baudRate_ != null ? other.baudRate_.Clone() : null;
      parity_ = other.parity_ != null ? other.parity_.Clone() : null;
      dataBits_ = other.dataBits_ != null ? other.dataBits_.Clone() : null;
      stopBits_ = other.stopBits_ != null ? other.stopBits_.Clone() : null;
      handshake_ = other.handshake_ != null ? other.handshake_.Clone() : null;
      readTimeout_ = other.readTimeout_ != null ? other.readTimeout_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SerialDetectRequestInfo Clone() {
      // Delegates to the copy constructor, so the result is a full deep copy rather than a shared
      // reference.
      return new SerialDetectRequestInfo(this);
    }

    /// <summary>Field number for the "base" field.</summary>
    public const int BaseFieldNumber = 1;
    /// <summary>
    /// Holds the nested common request data; null means absent, and the field is then neither
    /// written nor hashed.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DetectRequestInfo base_;

    /// <summary>Field number for the "driverType" field.</summary>
    public const int DriverTypeFieldNumber = 2;
    /// <summary>
    /// Starts at 0, which InternalWriteTo, CalculateSize, GetHashCode and MergeFrom all treat as
    /// unset. An explicit 0 is therefore never sent and cannot be told apart from a missing value.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SerialDriverKindEnum driverType_ = 0;

    /// <summary>Field number for the "portName" field.</summary>
    public const int PortNameFieldNumber = 3;
    /// <summary>
    /// This and each wrapper field below is a message, where null means the setting was not
    /// supplied. A non-null wrapper is written even if its own contents are empty.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString portName_;

    /// <summary>Field number for the "baudRate" field.</summary>
    public const int BaudRateFieldNumber = 4;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullableint32 baudRate_;

    /// <summary>Field number for the "parity" field.</summary>
    public const int ParityFieldNumber = 5;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableParityEnum parity_;

    /// <summary>Field number for the "dataBits" field.</summary>
    public const int DataBitsFieldNumber = 6;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullableint32 dataBits_;

    /// <summary>Field number for the "stopBits" field.</summary>
    public const int StopBitsFieldNumber = 7;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableStopBitsEnum stopBits_;

    /// <summary>Field number for the "handshake" field.</summary>
    public const int HandshakeFieldNumber = 8;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableHandshakeEnum handshake_;

    /// <summary>Field number for the "readTimeout" field.</summary>
    public const int ReadTimeoutFieldNumber = 9;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullableint32 readTimeout_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DetectRequestInfo Base {
      get { return base_; }
      // Stores the reference as given with no copy and accepts null, which clears the field; the
      // other message-typed setters below behave the same way.
      set {
        base_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SerialDriverKindEnum DriverType {
      get { return driverType_; }
      set {
        driverType_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NullableString PortName {
      get { return portName_; }
      set {
        portName_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Nullableint32 BaudRate {
      get { return baudRate_; }
      set {
        baudRate_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NullableParityEnum Parity {
      get { return parity_; }
      set {
        parity_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Nullableint32 DataBits {
      get { return dataBits_; }
      set {
        dataBits_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NullableStopBitsEnum StopBits {
      get { return stopBits_; }
      set {
        stopBits_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NullableHandshakeEnum Handshake {
      get { return handshake_; }
      set {
        handshake_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Nullableint32 ReadTimeout {
      get { return readTimeout_; }
      set {
        readTimeout_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Any object that is not a SerialDetectRequestInfo, including null, becomes null through the
      // cast and so yields false in the typed overload.
      return Equals(other as SerialDetectRequestInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SerialDetectRequestInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Nested messages are compared by value through their own Equals; object.Equals treats two
      // nulls as equal and a null against a non-null as different.
      if (!object.Equals(Base, other.Base)) return false;
      if (DriverType != other.DriverType) return false;
      if (!object.Equals(PortName, other.PortName)) return false;
      if (!object.Equals(BaudRate, other.BaudRate)) return false;
      if (!object.Equals(Parity, other.Parity)) return false;
      if (!object.Equals(DataBits, other.DataBits)) return false;
      if (!object.Equals(StopBits, other.StopBits)) return false;
      if (!object.Equals(Handshake, other.Handshake)) return false;
      if (!object.Equals(ReadTimeout, other.ReadTimeout)) return false;
      // Unknown fields count too, so two messages with the same known values but different
      // unrecognised data are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each field that is set. Unset fields add nothing, just
      // as Equals treats two unset fields as equal, so equal messages hash alike.
      int hash = 1;
      if (base_ != null) hash ^= Base.GetHashCode();
      if (DriverType != 0) hash ^= DriverType.GetHashCode();
      if (portName_ != null) hash ^= PortName.GetHashCode();
      if (baudRate_ != null) hash ^= BaudRate.GetHashCode();
      if (parity_ != null) hash ^= Parity.GetHashCode();
      if (dataBits_ != null) hash ^= DataBits.GetHashCode();
      if (stopBits_ != null) hash ^= StopBits.GetHashCode();
      if (handshake_ != null) hash ^= Handshake.GetHashCode();
      if (readTimeout_ != null) hash ^= ReadTimeout.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Returns the diagnostic JSON form, which the debugger display on the class also shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage hands control to InternalWriteTo below, with a write context over this
      // stream.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag byte is (field number << 3) | wire type. Base is field 1, length-delimited (2),
      // giving 10; DriverType is field 2 as a varint (0), giving 16; fields 3 to 9 are
      // length-delimited, giving 26, 34, 42, 50, 58, 66 and 74. Fields go out in field-number
      // order.
      if (base_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Base);
      }
      // Zero is skipped, so a reader that finds the field absent sees the enum's zero member.
      if (DriverType != 0) {
        output.WriteRawTag(16);
        output.WriteEnum((int) DriverType);
      }
      if (portName_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(PortName);
      }
      if (baudRate_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(BaudRate);
      }
      if (parity_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(Parity);
      }
      if (dataBits_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(DataBits);
      }
      if (stopBits_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(StopBits);
      }
      if (handshake_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(Handshake);
      }
      if (readTimeout_ != null) {
        output.WriteRawTag(74);
        output.WriteMessage(ReadTimeout);
      }
      // Unrecognised fields kept from an earlier parse go last, after every known field.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Every tag here is below 128 and so takes one varint byte, hence the 1 added per field.
      // ComputeMessageSize adds the nested message's length prefix to its body size; for example,
      // an empty PortName wrapper counts 1 + 1 = 2 bytes (the tag plus a zero length).
      int size = 0;
      if (base_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Base);
      }
      if (DriverType != 0) {
        // Enum size is the varint length of its integer value; a value from 1 to 127 takes one
        // byte, so the whole field costs 2.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) DriverType);
      }
      if (portName_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PortName);
      }
      if (baudRate_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(BaudRate);
      }
      if (parity_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Parity);
      }
      if (dataBits_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DataBits);
      }
      if (stopBits_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(StopBits);
      }
      if (handshake_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Handshake);
      }
      if (readTimeout_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ReadTimeout);
      }
      if (_unknownFields != null) {
        // Must mirror the last step of InternalWriteTo, or the length prefix of an enclosing
        // message would be wrong.
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SerialDetectRequestInfo other) {
      // A null source leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Nested messages are merged field by field into the existing instance, and an empty one is
      // created first if this side has none. Values already set here that are not set in other
      // therefore survive.
      if (other.base_ != null) {
        if (base_ == null) {
          Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DetectRequestInfo();
        }
        Base.MergeFrom(other.Base);
      }
      // The enum is overwritten only when other's value is non-zero, so a zero in other cannot
      // reset this one.
      if (other.DriverType != 0) {
        DriverType = other.DriverType;
      }
      if (other.portName_ != null) {
        if (portName_ == null) {
          PortName = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        PortName.MergeFrom(other.PortName);
      }
      if (other.baudRate_ != null) {
        if (baudRate_ == null) {
          BaudRate = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullableint32();
        }
        BaudRate.MergeFrom(other.BaudRate);
      }
      if (other.parity_ != null) {
        if (parity_ == null) {
          Parity = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableParityEnum();
        }
        Parity.MergeFrom(other.Parity);
      }
      if (other.dataBits_ != null) {
        if (dataBits_ == null) {
          DataBits = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullableint32();
        }
        DataBits.MergeFrom(other.DataBits);
      }
      if (other.stopBits_ != null) {
        if (stopBits_ == null) {
          StopBits = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableStopBitsEnum();
        }
        StopBits.MergeFrom(other.StopBits);
      }
      if (other.handshake_ != null) {
        if (handshake_ == null) {
          Handshake = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableHandshakeEnum();
        }
        Handshake.MergeFrom(other.Handshake);
      }
      if (other.readTimeout_ != null) {
        if (readTimeout_ == null) {
          ReadTimeout = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullableint32();
        }
        ReadTimeout.MergeFrom(other.ReadTimeout);
      }
      // Unknown fields from other are added to this message's own set.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage hands control to InternalMergeFrom with a parse context over this stream;
      // existing values are merged into, not cleared first.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or at the end of the current nested message's
      // length, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed is stored in _unknownFields rather than dropped, including a
            // known field number sent with another wire type (for example field 1 as a varint, tag
            // 8).
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
          case 10: {
            // If the same field appears more than once, the later occurrence merges into the
            // instance built by the first instead of replacing it.
            if (base_ == null) {
              Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DetectRequestInfo();
            }
            input.ReadMessage(Base);
            break;
          }
          case 16: {
            // The cast keeps any integer read, even one that names no member of the enum.
            DriverType = (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.SerialDriverKindEnum) input.ReadEnum();
            break;
          }
          case 26: {
            if (portName_ == null) {
              PortName = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(PortName);
            break;
          }
          case 34: {
            if (baudRate_ == null) {
              BaudRate = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullableint32();
            }
            input.ReadMessage(BaudRate);
            break;
          }
          case 42: {
            if (parity_ == null) {
              Parity = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableParityEnum();
            }
            input.ReadMessage(Parity);
            break;
          }
          case 50: {
            if (dataBits_ == null) {
              DataBits = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullableint32();
            }
            input.ReadMessage(DataBits);
            break;
          }
          case 58: {
            if (stopBits_ == null) {
              StopBits = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableStopBitsEnum();
            }
            input.ReadMessage(StopBits);
            break;
          }
          case 66: {
            if (handshake_ == null) {
              Handshake = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableHandshakeEnum();
            }
            input.ReadMessage(Handshake);
            break;
          }
          case 74: {
            if (readTimeout_ == null) {
              ReadTimeout = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullableint32();
            }
            input.ReadMessage(ReadTimeout);
            break;
          }
        }
      }
    }
  }

}

#endregion


#pragma warning restore 1591, 0612, 3021, 8981
