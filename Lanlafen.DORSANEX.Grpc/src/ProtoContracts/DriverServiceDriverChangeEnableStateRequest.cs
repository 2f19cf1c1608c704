using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Lanlafen.DORSANEX.Grpc.ProtoContracts;

namespace Lanlafen.DORSANEX.Grpc.ProtoContracts
{
  [DebuggerDisplay("{ToString(),nq}")]
  public sealed class DriverServiceDriverChangeEnableStateRequest :
    IMessage<DriverServiceDriverChangeEnableStateRequest>,
    IBufferMessage
  {
    private UnknownFieldSet _unknownFields;

    /// <summary>Field number for the "driverIdentifier" field.</summary>
    public const int DriverIdentifierFieldNumber = 1;

    /// <summary>Field number for the "enabled" field.</summary>
    public const int EnabledFieldNumber = 2;

    private bool enabled_;

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static MessageParser<DriverServiceDriverChangeEnableStateRequest> Parser => _parser;

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => ServicesReflection.Descriptor.MessageTypes[16];

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    private string driverIdentifier_ = "";

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DriverServiceDriverChangeEnableStateRequest()
    {
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DriverServiceDriverChangeEnableStateRequest(DriverServiceDriverChangeEnableStateRequest other) : this()
    {
      driverIdentifier_ = other.driverIdentifier_;
      enabled_ = other.enabled_;
      _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DriverServiceDriverChangeEnableStateRequest Clone()
    {
      return new DriverServiceDriverChangeEnableStateRequest(this);
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DriverIdentifier {
      get => driverIdentifier_;
      set => driverIdentifier_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Enabled {
      get => enabled_;
      set => enabled_ = value;
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
      return Equals(other as DriverServiceDriverChangeEnableStateRequest);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DriverServiceDriverChangeEnableStateRequest other)
    {
      if (ReferenceEquals(other, null)) {
        return false;
      }

      if (ReferenceEquals(other, this)) {
        return true;
      }

      if (DriverIdentifier != other.DriverIdentifier) {
        return false;
      }

      if (Enabled != other.Enabled) {
        return false;
      }

      return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
      var hash = 1;
      if (DriverIdentifier.Length != 0) {
        hash ^= DriverIdentifier.GetHashCode();
      }

      if (Enabled != false) {
        hash ^= Enabled.GetHashCode();
      }

      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }

      return hash;
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString()
    {
      return JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output)
    {
      output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
      if (DriverIdentifier.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(DriverIdentifier);
      }

      if (Enabled != false) {
        output.WriteRawTag(16);
        output.WriteBool(Enabled);
      }

      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
      var size = 0;
      if (DriverIdentifier.Length != 0) {
        size += 1 + CodedOutputStream.ComputeStringSize(DriverIdentifier);
      }

      if (Enabled != false) {
        size += 1 + 1;
      }

      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }

      return size;
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DriverServiceDriverChangeEnableStateRequest other)
    {
      if (other == null) {
        return;
      }

      if (other.DriverIdentifier.Length != 0) {
        DriverIdentifier = other.DriverIdentifier;
      }

      if (other.Enabled != false) {
        Enabled = other.Enabled;
      }

      _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input)
    {
      input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          case 10: {
              DriverIdentifier = input.ReadString();
              break;
            }
          case 16: {
              Enabled = input.ReadBool();
              break;
            }
          default: {
              _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            }
        }
      }
    }

    private static readonly MessageParser<DriverServiceDriverChangeEnableStateRequest> _parser
      = new MessageParser<DriverServiceDriverChangeEnableStateRequest>(
        () => new DriverServiceDriverChangeEnableStateRequest());
  }
}
