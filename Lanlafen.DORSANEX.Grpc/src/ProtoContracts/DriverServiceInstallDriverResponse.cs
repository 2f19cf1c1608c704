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
  public sealed class DriverServiceInstallDriverResponse : IMessage<DriverServiceInstallDriverResponse>,
    IBufferMessage
  {
    private UnknownFieldSet _unknownFields;

    /// <summary>Field number for the "result" field.</summary>
    public const int ResultFieldNumber = 1;

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static MessageParser<DriverServiceInstallDriverResponse> Parser => _parser;

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => ServicesReflection.Descriptor.MessageTypes[18];

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    private string result_ = "";

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DriverServiceInstallDriverResponse()
    {
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DriverServiceInstallDriverResponse(DriverServiceInstallDriverResponse other) : this()
    {
      result_ = other.result_;
      _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DriverServiceInstallDriverResponse Clone()
    {
      return new DriverServiceInstallDriverResponse(this);
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Result {
      get => result_;
      set => result_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
      return Equals(other as DriverServiceInstallDriverResponse);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DriverServiceInstallDriverResponse other)
    {
      if (ReferenceEquals(other, null)) {
        return false;
      }

      if (ReferenceEquals(other, this)) {
        return true;
      }

      if (Result != other.Result) {
        return false;
      }

      return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
      var hash = 1;
      if (Result.Length != 0) {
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
      if (Result.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Result);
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
      if (Result.Length != 0) {
        size += 1 + CodedOutputStream.ComputeStringSize(Result);
      }

      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }

      return size;
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DriverServiceInstallDriverResponse other)
    {
      if (other == null) {
        return;
      }

      if (other.Result.Length != 0) {
        Result = other.Result;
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
          Result = input.ReadString();
          continue;
        }

        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
      }
    }

    private static readonly MessageParser<DriverServiceInstallDriverResponse> _parser
      = new MessageParser<DriverServiceInstallDriverResponse>(() => new DriverServiceInstallDriverResponse());
  }
}
