using System;
using System.CodeDom.Compiler;
using System.Diagnostics;

using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Lanlafen.DORSANEX.Grpc.ProtoContracts
{
  /// <summary>
  /// Program upload request message.
  /// </summary>
  [DebuggerDisplay("{ToString(),nq}")]
  public sealed class UploadProgramRequestInfo : IMessage<UploadProgramRequestInfo>, IMessage, IEquatable<UploadProgramRequestInfo>, IDeepCloneable<UploadProgramRequestInfo>, IBufferMessage
  {
    private static readonly MessageParser<UploadProgramRequestInfo> _parser = new MessageParser<UploadProgramRequestInfo>(() => new UploadProgramRequestInfo());

    private UnknownFieldSet _unknownFields;

    /// <summary>Field number for the "program_data" field.</summary>
    public const int ProgramDataFieldNumber = 1;
    private ByteString programData_ = ByteString.Empty;

    /// <summary>Field number for the "program_info" field.</summary>
    public const int ProgramInfoFieldNumber = 2;
    private ProgramInfo programInfo_;

    /// <summary>Field number for the "folder" field.</summary>
    public const int FolderFieldNumber = 3;
    private NullableString folder_;

    /// <summary>Field number for the "is_network_folder" field.</summary>
    public const int IsNetworkFolderFieldNumber = 4;
    private bool isNetworkFolder_;

    /// <summary>Field number for the "clear_network_folder" field.</summary>
    public const int ClearNetworkFolderFieldNumber = 5;
    private bool clearNetworkFolder_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageParser<UploadProgramRequestInfo> Parser => _parser;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => ContractsReflection.Descriptor.MessageTypes[210];

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public UploadProgramRequestInfo()
    {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public UploadProgramRequestInfo(UploadProgramRequestInfo other) : this()
    {
      programData_ = other.programData_;
      programInfo_ = other.programInfo_ != null ? other.programInfo_.Clone() : null;
      folder_ = other.folder_ != null ? other.folder_.Clone() : null;
      isNetworkFolder_ = other.isNetworkFolder_;
      clearNetworkFolder_ = other.clearNetworkFolder_;
      _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public UploadProgramRequestInfo Clone()
    {
      return new UploadProgramRequestInfo(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public ByteString ProgramData
    {
      get => programData_;
      set => programData_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public ProgramInfo ProgramInfo
    {
      get => programInfo_;
      set => programInfo_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public NullableString Folder
    {
      get => folder_;
      set => folder_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool IsNetworkFolder
    {
      get => isNetworkFolder_;
      set => isNetworkFolder_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool ClearNetworkFolder
    {
      get => clearNetworkFolder_;
      set => clearNetworkFolder_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
      return Equals(other as UploadProgramRequestInfo);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(UploadProgramRequestInfo other)
    {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ProgramData != other.ProgramData) {
        return false;
      }
      if (!object.Equals(ProgramInfo, other.ProgramInfo)) {
        return false;
      }
      if (!object.Equals(Folder, other.Folder)) {
        return false;
      }
      if (IsNetworkFolder != other.IsNetworkFolder) {
        return false;
      }
      if (ClearNetworkFolder != other.ClearNetworkFolder) {
        return false;
      }
      return object.Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
      int hash = 1;
      if (ProgramData.Length != 0) {
        hash ^= ProgramData.GetHashCode();
      }
      if (programInfo_ != null) {
        hash ^= ProgramInfo.GetHashCode();
      }
      if (folder_ != null) {
        hash ^= Folder.GetHashCode();
      }
      if (IsNetworkFolder) {
        hash ^= IsNetworkFolder.GetHashCode();
      }
      if (ClearNetworkFolder) {
        hash ^= ClearNetworkFolder.GetHashCode();
      }
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override string ToString()
    {
      return JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output)
    {
      output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
      if (ProgramData.Length != 0) {
        output.WriteRawTag(10);
        output.WriteBytes(ProgramData);
      }
      if (programInfo_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(ProgramInfo);
      }
      if (folder_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(Folder);
      }
      if (IsNetworkFolder) {
        output.WriteRawTag(32);
        output.WriteBool(IsNetworkFolder);
      }
      if (ClearNetworkFolder) {
        output.WriteRawTag(40);
        output.WriteBool(ClearNetworkFolder);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
      int size = 0;
      if (ProgramData.Length != 0) {
        size += 1 + CodedOutputStream.ComputeBytesSize(ProgramData);
      }
      if (programInfo_ != null) {
        size += 1 + CodedOutputStream.ComputeMessageSize(ProgramInfo);
      }
      if (folder_ != null) {
        size += 1 + CodedOutputStream.ComputeMessageSize(Folder);
      }
      if (IsNetworkFolder) {
        size += 1 + 1;
      }
      if (ClearNetworkFolder) {
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(UploadProgramRequestInfo other)
    {
      if (other == null) {
        return;
      }
      if (other.ProgramData.Length != 0) {
        ProgramData = other.ProgramData;
      }
      if (other.programInfo_ != null) {
        if (programInfo_ == null) {
          ProgramInfo = new ProgramInfo();
        }
        ProgramInfo.MergeFrom(other.ProgramInfo);
      }
      if (other.folder_ != null) {
        if (folder_ == null) {
          Folder = new NullableString();
        }
        Folder.MergeFrom(other.Folder);
      }
      if (other.IsNetworkFolder) {
        IsNetworkFolder = other.IsNetworkFolder;
      }
      if (other.ClearNetworkFolder) {
        ClearNetworkFolder = other.ClearNetworkFolder;
      }
      _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input)
    {
      input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
        case 10:
          ProgramData = input.ReadBytes();
          break;
        case 18:
          if (programInfo_ == null) {
            ProgramInfo = new ProgramInfo();
          }
          input.ReadMessage(ProgramInfo);
          break;
        case 26:
          if (folder_ == null) {
            Folder = new NullableString();
          }
          input.ReadMessage(Folder);
          break;
        case 32:
          IsNetworkFolder = input.ReadBool();
          break;
        case 40:
          ClearNetworkFolder = input.ReadBool();
          break;
        default:
          _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        }
      }
    }
  }
}
