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
  public sealed class DriverServiceGetDriverConfigurationResponse :
    IMessage<DriverServiceGetDriverConfigurationResponse>,
    IBufferMessage
  {
    private UnknownFieldSet _unknownFields;

    /// <summary>Field number for the "result" field.</summary>
    public const int ResultFieldNumber = 1;

    private DriverConfigurationInfoOneOf result_;

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static MessageParser<DriverServiceGetDriverConfigurationResponse> Parser => _parser;

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => ServicesReflection.Descriptor.MessageTypes[15];

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DriverServiceGetDriverConfigurationResponse()
    {
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DriverServiceGetDriverConfigurationResponse(DriverServiceGetDriverConfigurationResponse other) : this()
    {
      result_ = other.result_ != null ? other.result_.Clone() : null;
      _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DriverServiceGetDriverConfigurationResponse Clone()
    {
      return new DriverServiceGetDriverConfigurationResponse(this);
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DriverConfigurationInfoOneOf Result {
      get => result_;
      set => result_ = value;
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
      return Equals(other as DriverServiceGetDriverConfigurationResponse);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DriverServiceGetDriverConfigurationResponse other)
    {
      if (ReferenceEquals(other, null)) {
        return false;
      }

      if (ReferenceEquals(other, this)) {
        return true;
      }

      if (!Equals(Result, other.Result)) {
        return false;
      }

      return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
      var hash = 1;
      if (result_ != null) {
        hash ^= Result.GetHashCode();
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
      if (result_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Result);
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
      if (result_ != null) {
        size += 1 + CodedOutputStream.ComputeMessageSize(Result);
      }

      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }

      return size;
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DriverServiceGetDriverConfigurationResponse other)
    {
      if (other == null) {
        return;
      }

      if (other.result_ != null) {
        if (result_ == null) {
          Result = new DriverConfigurationInfoOneOf();
        }

        Result.MergeFrom(other.Result);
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
          if (result_ == null) {
            Result = new DriverConfigurationInfoOneOf();
          }

          input.ReadMessage(Result);
          continue;
        }

        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
      }
    }

    private static readonly MessageParser<DriverServiceGetDriverConfigurationResponse> _parser
      = new MessageParser<DriverServiceGetDriverConfigurationResponse>(
        () => new DriverServiceGetDriverConfigurationResponse());
  }
}
