/*
 * Defines three protobuf message types for program download settings, each built on
 * Google.Protobuf's IMessage and IBufferMessage contracts. The first carries a shared base
 * extension plus five state-machine submessages, the second carries the base extension plus a
 * target node, and the third holds only a list of per-channel entries. In every class, a static
 * parser makes empty instances, and InternalMergeFrom fills them from wire tags. CalculateSize and
 * InternalWriteTo walk the same fields in the same order, so the computed length matches the bytes
 * written. Tags the parser does not recognize are kept in _unknownFields and written back, so such
 * data survives a parse-and-write round trip.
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
  /// Message whose six fields are all nullable submessage references: null means the field is
  /// absent, and an absent field is neither written nor hashed. The debugger shows the JSON form
  /// from ToString.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class ProgramDownloadByStateMachineConfig : pb::IMessage<ProgramDownloadByStateMachineConfig>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser whose factory returns a fresh empty instance for every parse;
    /// InternalMergeFrom then fills that instance, so parsed messages never share state.
    /// </summary>
    private static readonly pb::MessageParser<ProgramDownloadByStateMachineConfig> _parser = new pb::MessageParser<ProgramDownloadByStateMachineConfig>(() => new ProgramDownloadByStateMachineConfig());
    /// <summary>
    /// Holds any field whose tag matches no case in InternalMergeFrom. It stays null until such a
    /// field is read, and InternalWriteTo emits it after the known fields so unrecognized data is
    /// not lost.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ProgramDownloadByStateMachineConfig> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Picks this message's descriptor by position 145 in the message list of
      // ContractsReflection.Descriptor. The index must match that list's order, or reflection and
      // JSON formatting would describe a different message.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[145]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Explicit interface member that forwards to the static Descriptor, so callers holding only
      // an IMessage reach the same descriptor.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProgramDownloadByStateMachineConfig() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProgramDownloadByStateMachineConfig(ProgramDownloadByStateMachineConfig other) : this() {
      // Deep copy: each non-null submessage is cloned, so later edits to the copy leave the source
      // untouched. A null field stays null, which keeps "absent" distinct from "present but
      // empty".
      base_ = other.base_ != null ? other.base_.Clone() : null;
      startingMethod_ = other.startingMethod_ != null ? other.startingMethod_.Clone() : null;
      stateSource_ = other.stateSource_ != null ? other.stateSource_.Clone() : null;
      fileSource_ = other.fileSource_ != null ? other.fileSource_.Clone() : null;
      completingMethod_ = other.completingMethod_ != null ? other.completingMethod_.Clone() : null;
      errorDetailSource_ = other.errorDetailSource_ != null ? other.errorDetailSource_.Clone() : null;
      // Unknown fields are cloned as well, so a copied message re-serializes to the same bytes as
      // its source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProgramDownloadByStateMachineConfig Clone() {
      return new ProgramDownloadByStateMachineConfig(this);
    }

    /// <summary>Field number for the "base" field.</summary>
    public const int BaseFieldNumber = 1;
    /// <summary>
    /// Null means field 1 is absent. The setter below accepts null without a check, so assigning
    /// null clears the field and InternalWriteTo then skips it.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramDownloadConfigExtension base_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramDownloadConfigExtension Base {
      get { return base_; }
      set {
        base_ = value;
      }
    }

    /// <summary>Field number for the "startingMethod" field.</summary>
    public const int StartingMethodFieldNumber = 2;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateMachineStartingMethod startingMethod_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateMachineStartingMethod StartingMethod {
      get { return startingMethod_; }
      set {
        startingMethod_ = value;
      }
    }

    /// <summary>Field number for the "stateSource" field.</summary>
    public const int StateSourceFieldNumber = 3;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateMachineStateSource stateSource_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateMachineStateSource StateSource {
      get { return stateSource_; }
      set {
        stateSource_ = value;
      }
    }

    /// <summary>Field number for the "fileSource" field.</summary>
    public const int FileSourceFieldNumber = 4;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateMachineFileSource fileSource_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateMachineFileSource FileSource {
      get { return fileSource_; }
      set {
        fileSource_ = value;
      }
    }

    /// <summary>Field number for the "completingMethod" field.</summary>
    public const int CompletingMethodFieldNumber = 5;
    /// <summary>
    /// Field number 5 becomes wire tag 42 in InternalWriteTo and InternalMergeFrom, since 5 shifted
    /// left by 3 is 40, plus wire type 2 for length-delimited data.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateMachineCompletingMethod completingMethod_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateMachineCompletingMethod CompletingMethod {
      get { return completingMethod_; }
      set {
        completingMethod_ = value;
      }
    }

    /// <summary>Field number for the "errorDetailSource" field.</summary>
    public const int ErrorDetailSourceFieldNumber = 6;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateMachineErrorDetailSource errorDetailSource_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateMachineErrorDetailSource ErrorDetailSource {
      get { return errorDetailSource_; }
      set {
        errorDetailSource_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The "as" cast yields null for any other type, so comparing with a non-matching object
      // falls into the null branch of the typed Equals and returns false.
      return Equals(other as ProgramDownloadByStateMachineConfig);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ProgramDownloadByStateMachineConfig other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Same-reference shortcut: it avoids walking every nested submessage when an instance is
      // compared with itself.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal and one null as unequal; otherwise it calls the
      // submessage's own Equals. The comparison is therefore deep through every nested message.
      if (!object.Equals(Base, other.Base)) return false;
      if (!object.Equals(StartingMethod, other.StartingMethod)) return false;
      if (!object.Equals(StateSource, other.StateSource)) return false;
      if (!object.Equals(FileSource, other.FileSource)) return false;
      if (!object.Equals(CompletingMethod, other.CompletingMethod)) return false;
      if (!object.Equals(ErrorDetailSource, other.ErrorDetailSource)) return false;
      // Unknown fields take part in equality, so two messages with identical known fields but
      // different unrecognized data are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each set field; unset fields add nothing, so a message
      // with no fields and no unknown data hashes to 1. Equal messages have equal field hashes,
      // which keeps this consistent with Equals.
      int hash = 1;
      if (base_ != null) hash ^= Base.GetHashCode();
      if (startingMethod_ != null) hash ^= StartingMethod.GetHashCode();
      if (stateSource_ != null) hash ^= StateSource.GetHashCode();
      if (fileSource_ != null) hash ^= FileSource.GetHashCode();
      if (completingMethod_ != null) hash ^= CompletingMethod.GetHashCode();
      if (errorDetailSource_ != null) hash ^= ErrorDetailSource.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces the diagnostic JSON text that the DebuggerDisplay attribute on the class shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage drives the buffer-based path, which ends in InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Writes fields in ascending field-number order, each preceded by a one-byte tag equal to
      // field number times 8 plus 2. For example, field 1 gives 10 and field 6 gives 50. Null
      // fields write nothing at all.
      if (base_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Base);
      }
      if (startingMethod_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(StartingMethod);
      }
      if (stateSource_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(StateSource);
      }
      if (fileSource_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(FileSource);
      }
      if (completingMethod_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(CompletingMethod);
      }
      if (errorDetailSource_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(ErrorDetailSource);
      }
      // Unknown fields are appended after all known fields, keeping their original bytes.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Mirrors InternalWriteTo field for field. Each set field costs 1 tag byte, because every
      // tag here is below 128 and fits in one varint byte, plus ComputeMessageSize, which covers
      // the length prefix and the body. If the two methods disagree, length-prefixed output of
      // this message breaks.
      int size = 0;
      if (base_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Base);
      }
      if (startingMethod_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(StartingMethod);
      }
      if (stateSource_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(StateSource);
      }
      if (fileSource_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(FileSource);
      }
      if (completingMethod_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(CompletingMethod);
      }
      if (errorDetailSource_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ErrorDetailSource);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ProgramDownloadByStateMachineConfig other) {
      // Merging from null is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // Each submessage set in other is merged recursively into ours, and an empty one is created
      // first when ours is null. Fields unset in other leave ours unchanged. For example, if ours
      // has only StartingMethod and other has only StateSource, the result has both.
      if (other.base_ != null) {
        if (base_ == null) {
          Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramDownloadConfigExtension();
        }
        Base.MergeFrom(other.Base);
      }
      if (other.startingMethod_ != null) {
        if (startingMethod_ == null) {
          StartingMethod = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateMachineStartingMethod();
        }
        StartingMethod.MergeFrom(other.StartingMethod);
      }
      if (other.stateSource_ != null) {
        if (stateSource_ == null) {
          StateSource = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateMachineStateSource();
        }
        StateSource.MergeFrom(other.StateSource);
      }
      if (other.fileSource_ != null) {
        if (fileSource_ == null) {
          FileSource = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateMachineFileSource();
        }
        FileSource.MergeFrom(other.FileSource);
      }
      if (other.completingMethod_ != null) {
        if (completingMethod_ == null) {
          CompletingMethod = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateMachineCompletingMethod();
        }
        CompletingMethod.MergeFrom(other.CompletingMethod);
      }
      if (other.errorDetailSource_ != null) {
        if (errorDetailSource_ == null) {
          ErrorDetailSource = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateMachineErrorDetailSource();
        }
        ErrorDetailSource.MergeFrom(other.ErrorDetailSource);
      }
      // Unknown fields from both sides are combined, keeping ours and adding other's.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage drives InternalMergeFrom. Reading into an instance that already has fields
      // merges into them instead of starting over.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      // Reads tags until ReadTag returns 0, which marks the end of input or of the current
      // length-limited message.
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any tag without a case, such as an unknown field number or a known number with a
            // different wire type, is stored in the unknown set rather than causing a failure.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // An existing Base is reused, so a field 1 that occurs twice in the input merges both
          // occurrences into one value instead of keeping only the last.
          case 10: {
            if (base_ == null) {
              Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramDownloadConfigExtension();
            }
            input.ReadMessage(Base);
            break;
          }
          case 18: {
            if (startingMethod_ == null) {
              StartingMethod = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateMachineStartingMethod();
            }
            input.ReadMessage(StartingMethod);
            break;
          }
          case 26: {
            if (stateSource_ == null) {
              StateSource = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateMachineStateSource();
            }
            input.ReadMessage(StateSource);
            break;
          }
          case 34: {
            if (fileSource_ == null) {
              FileSource = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateMachineFileSource();
            }
            input.ReadMessage(FileSource);
            break;
          }
          case 42: {
            if (completingMethod_ == null) {
              CompletingMethod = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateMachineCompletingMethod();
            }
            input.ReadMessage(CompletingMethod);
            break;
          }
          case 50: {
            if (errorDetailSource_ == null) {
              ErrorDetailSource = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateMachineErrorDetailSource();
            }
            input.ReadMessage(ErrorDetailSource);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Message with two nullable submessage fields, the shared base extension and TargetNode. It
  /// follows the same null-means-absent rule as the class above.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class ProgramDownloadByTemporaryFileTransferConfig : pb::IMessage<ProgramDownloadByTemporaryFileTransferConfig>, pb::IBufferMessage {
    private static readonly pb::MessageParser<ProgramDownloadByTemporaryFileTransferConfig> _parser = new pb::MessageParser<ProgramDownloadByTemporaryFileTransferConfig>(() => new ProgramDownloadByTemporaryFileTransferConfig());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ProgramDownloadByTemporaryFileTransferConfig> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Descriptor at position 146 of the shared message list; it must stay in step with that
      // list's order.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[146]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProgramDownloadByTemporaryFileTransferConfig() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProgramDownloadByTemporaryFileTransferConfig(ProgramDownloadByTemporaryFileTransferConfig other) : this() {
      // Deep copy of both submessages and the unknown fields; null fields stay null.
      base_ = other.base_ != null ? other.base_.Clone() : null;
      targetNode_ = other.targetNode_ != null ? other.targetNode_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProgramDownloadByTemporaryFileTransferConfig Clone() {
      return new ProgramDownloadByTemporaryFileTransferConfig(this);
    }

    /// <summary>Field number for the "base" field.</summary>
    public const int BaseFieldNumber = 1;
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramDownloadConfigExtension base_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramDownloadConfigExtension Base {
      get { return base_; }
      set {
        base_ = value;
      }
    }

    /// <summary>Field number for the "targetNode" field.</summary>
    public const int TargetNodeFieldNumber = 2;
    /// <summary>
    /// TargetNode is a message reference, not a plain string, so it is written with a
    /// length-delimited tag and can be absent (null).
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString targetNode_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString TargetNode {
      get { return targetNode_; }
      set {
        targetNode_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as ProgramDownloadByTemporaryFileTransferConfig);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ProgramDownloadByTemporaryFileTransferConfig other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Deep comparison of both fields through object.Equals, followed by the unknown fields.
      if (!object.Equals(Base, other.Base)) return false;
      if (!object.Equals(TargetNode, other.TargetNode)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // With neither field set and no unknown data, the hash is 1; each set field XORs in its own
      // hash.
      int hash = 1;
      if (base_ != null) hash ^= Base.GetHashCode();
      if (targetNode_ != null) hash ^= TargetNode.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Field 1 is written with tag 10, then field 2 with tag 18, which is 2 shifted left by 3
      // plus 2; null fields are skipped.
      if (base_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Base);
      }
      if (targetNode_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(TargetNode);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // One tag byte plus the prefixed message size for each set field, matching what
      // InternalWriteTo emits.
      if (base_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Base);
      }
      if (targetNode_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TargetNode);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ProgramDownloadByTemporaryFileTransferConfig other) {
      if (other == null) {
        return;
      }
      // Both submessages merge recursively into existing instances or into freshly created empty
      // ones; fields unset in other are left alone.
      if (other.base_ != null) {
        if (base_ == null) {
          Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramDownloadConfigExtension();
        }
        Base.MergeFrom(other.Base);
      }
      if (other.targetNode_ != null) {
        if (targetNode_ == null) {
          TargetNode = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        TargetNode.MergeFrom(other.TargetNode);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Same tag loop as the first class: tag 10 fills Base, tag 18 fills TargetNode, and any
      // other tag goes to the unknown set.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            if (base_ == null) {
              Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramDownloadConfigExtension();
            }
            input.ReadMessage(Base);
            break;
          }
          case 18: {
            if (targetNode_ == null) {
              TargetNode = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(TargetNode);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Container message with a single repeated field and no singular fields; all of its state is the
  /// list of per-channel entries plus unknown data.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class ProgramDownloadConfig : pb::IMessage<ProgramDownloadConfig>, pb::IBufferMessage {
    private static readonly pb::MessageParser<ProgramDownloadConfig> _parser = new pb::MessageParser<ProgramDownloadConfig>(() => new ProgramDownloadConfig());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ProgramDownloadConfig> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Descriptor at position 147 of the shared message list, right after the two messages above.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[147]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProgramDownloadConfig() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProgramDownloadConfig(ProgramDownloadConfig other) : this() {
      // RepeatedField.Clone gives a new list whose message elements are cloned too, so changes to
      // the copy or its entries leave the source untouched.
      perChannel_ = other.perChannel_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProgramDownloadConfig Clone() {
      return new ProgramDownloadConfig(this);
    }

    /// <summary>Field number for the "PerChannel" field.</summary>
    public const int PerChannelFieldNumber = 1;
    /// <summary>
    /// Codec that fixes the wire tag at 10 (field 1, length-delimited) and supplies the element
    /// parser. Writing, sizing and parsing all use this one codec, so they agree on the tag.
    /// </summary>
    private static readonly pb::FieldCodec<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramDownloadConfigPerChannel> _repeated_perChannel_codec
        = pb::FieldCodec.ForMessage(10, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramDownloadConfigPerChannel.Parser);
    /// <summary>
    /// Created with the instance and readonly, so the list is never null. There is no setter, and
    /// callers edit the list in place.
    /// </summary>
    private readonly pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramDownloadConfigPerChannel> perChannel_ = new pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramDownloadConfigPerChannel>();
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramDownloadConfigPerChannel> PerChannel {
      get { return perChannel_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as ProgramDownloadConfig);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ProgramDownloadConfig other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // RepeatedField.Equals compares element by element in order, so the same entries in a
      // different order, or a different count, make the messages unequal.
      if(!perChannel_.Equals(other.perChannel_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // The list's hash is always mixed in, even when it is empty, because the list itself is
      // never null.
      hash ^= perChannel_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each entry becomes its own tag-10 record, in list order; an empty list writes no bytes.
      perChannel_.WriteTo(ref output, _repeated_perChannel_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // Adds the tag and length-prefixed size of every entry, matching the records that
      // InternalWriteTo writes.
      size += perChannel_.CalculateSize(_repeated_perChannel_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ProgramDownloadConfig other) {
      if (other == null) {
        return;
      }
      // Appends other's entries after ours instead of matching or replacing them. For example,
      // ours [A] merged with other [B, C] gives [A, B, C], and merging the same message twice
      // doubles its entries.
      perChannel_.Add(other.perChannel_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Each tag-10 record read is parsed with the codec's element parser and appended, so
            // entries spread across the input end up in the order they appear.
            perChannel_.AddEntriesFrom(ref input, _repeated_perChannel_codec);
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
