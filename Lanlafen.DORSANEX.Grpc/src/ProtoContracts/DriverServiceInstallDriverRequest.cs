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
  public sealed class DriverServiceInstallDriverRequest : IMessage<DriverServiceInstallDriverRequest>,
    IBufferMessage
  {
    private UnknownFieldSet _unknownFields;

    /// <summary>Field number for the "driverConfigurationInfo" field.</summary>
    public const int DriverConfigurationInfoFieldNumber = 1;

    private DriverConfigurationInfoOneOf driverConfigurationInfo_;

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static MessageParser<DriverServiceInstallDriverRequest> Parser => _parser;

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => ServicesReflection.Descriptor.MessageTypes[17];

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DriverServiceInstallDriverRequest()
    {
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DriverServiceInstallDriverRequest(DriverServiceInstallDriverRequest other) : this()
    {
      driverConfigurationInfo_ = other.driverConfigurationInfo_ != null ? other.driverConfigurationInfo_.Clone() : null;
      _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DriverServiceInstallDriverRequest Clone()
    {
      return new DriverServiceInstallDriverRequest(this);
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DriverConfigurationInfoOneOf DriverConfigurationInfo {
      get => driverConfigurationInfo_;
      set => driverConfigurationInfo_ = value;
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
      return Equals(other as DriverServiceInstallDriverRequest);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DriverServiceInstallDriverRequest other)
    {
      if (ReferenceEquals(other, null)) {
        return false;
      }

      if (ReferenceEquals(other, this)) {
        return true;
      }

      if (!Equals(DriverConfigurationInfo, other.DriverConfigurationInfo)) {
        return false;
      }

      return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
      var hash = 1;
      if (driverConfigurationInfo_ != null) {
        hash ^= DriverConfigurationInfo.GetHashCode();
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
      if (driverConfigurationInfo_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(DriverConfigurationInfo);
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
      if (driverConfigurationInfo_ != null) {
        size += 1 + CodedOutputStream.ComputeMessageSize(DriverConfigurationInfo);
      }

      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }

      return size;
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DriverServiceInstallDriverRequest other)
    {
      if (other == null) {
        return;
      }

      if (other.driverConfigurationInfo_ != null) {
        if (driverConfigurationInfo_ == null) {
          DriverConfigurationInfo = new DriverConfigurationInfoOneOf();
        }

        DriverConfigurationInfo.MergeFrom(other.DriverConfigurationInfo);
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
        if (tag == 10) {
          if (driverConfigurationInfo_ == null) {
            DriverConfigurationInfo = new DriverConfigurationInfoOneOf();
          }

          input.ReadMessage(DriverConfigurationInfo);
          continue;
        }

        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
      }
    }

    private static readonly MessageParser<DriverServiceInstallDriverRequest> _parser
      = new MessageParser<DriverServiceInstallDriverRequest>(() => new DriverServiceInstallDriverRequest());
  }
}
