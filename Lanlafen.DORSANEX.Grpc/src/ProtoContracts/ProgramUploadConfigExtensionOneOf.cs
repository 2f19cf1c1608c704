/*
 * Holds at most one of four upload-configuration messages as a protobuf oneof, using a single
 * object slot (value_) and a case enum (valueCase_) that always change together. Each typed
 * property reads that slot only when its case is active and writes it by replacing whatever was
 * there, so setting one member drops the others. Equality, hashing, sizing and writing look only
 * at the active case. Reading maps wire tags 10, 18, 26 and 34 to the four members and keeps all
 * other tags as unknown fields, so they are written back out. Copying and merging use the same
 * case switch: clones are deep, and merges combine payloads when both sides share a case.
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
  /// The debugger shows the ToString result, which is the diagnostic JSON, without surrounding
  /// quotes ("nq").
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class ProgramUploadConfigExtensionOneOf : pb::IMessage<ProgramUploadConfigExtensionOneOf>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One shared parser serves every parse; its factory gives each parse a new empty instance, so
    /// no state carries over between parses.
    /// </summary>
    private static readonly pb::MessageParser<ProgramUploadConfigExtensionOneOf> _parser = new pb::MessageParser<ProgramUploadConfigExtensionOneOf>(() => new ProgramUploadConfigExtensionOneOf());
    /// <summary>
    /// Collects fields whose tags InternalMergeFrom does not handle, so they survive a
    /// read-then-write round trip; it stays null until such a field is read or merged in.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ProgramUploadConfigExtensionOneOf> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The descriptor is found by its position in the reflection descriptor's message list, so
      // the index must match that list's order.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[228]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProgramUploadConfigExtensionOneOf() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProgramUploadConfigExtensionOneOf(ProgramUploadConfigExtensionOneOf other) : this() {
      // Only the active member is deep-cloned; when the source's case is None, nothing is copied
      // and the new instance also stays None.
      switch (other.ValueCase) {
        case ValueOneofCase.ProgramUploadConfigExtension:
          ProgramUploadConfigExtension = other.ProgramUploadConfigExtension.Clone();
          break;
        case ValueOneofCase.ProgramUploadByStateMachineConfig:
          ProgramUploadByStateMachineConfig = other.ProgramUploadByStateMachineConfig.Clone();
          break;
        case ValueOneofCase.ProgramUploadByScriptConfig:
          ProgramUploadByScriptConfig = other.ProgramUploadByScriptConfig.Clone();
          break;
        case ValueOneofCase.ProgramUploadSkipConfig:
          ProgramUploadSkipConfig = other.ProgramUploadSkipConfig.Clone();
          break;
      }

      // Unknown fields are copied as well, so a clone writes the same bytes as its source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProgramUploadConfigExtensionOneOf Clone() {
      // Delegates to the copy constructor, so the result shares no mutable sub-messages with this
      // instance.
      return new ProgramUploadConfigExtensionOneOf(this);
    }

    /// <summary>Field number for the "ProgramUploadConfigExtension" field.</summary>
    public const int ProgramUploadConfigExtensionFieldNumber = 1;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadConfigExtension ProgramUploadConfigExtension {
      // Returns null whenever a different case is active, even though value_ then holds an object
      // of another type.
      get { return valueCase_ == ValueOneofCase.ProgramUploadConfigExtension ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadConfigExtension) value_ : null; }
      set {
        // All four setters write the same slot, so this assignment replaces whichever member was
        // active before.
        value_ = value;
        // Assigning null clears the whole oneof, not just this member: setting
        // ProgramUploadSkipConfig to null while ProgramUploadByScriptConfig is active leaves
        // value_ null and the case None.
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ProgramUploadConfigExtension;
      }
    }

    /// <summary>Field number for the "ProgramUploadByStateMachineConfig" field.</summary>
    public const int ProgramUploadByStateMachineConfigFieldNumber = 2;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadByStateMachineConfig ProgramUploadByStateMachineConfig {
      get { return valueCase_ == ValueOneofCase.ProgramUploadByStateMachineConfig ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadByStateMachineConfig) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ProgramUploadByStateMachineConfig;
      }
    }

    /// <summary>Field number for the "ProgramUploadByScriptConfig" field.</summary>
    public const int ProgramUploadByScriptConfigFieldNumber = 3;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadByScriptConfig ProgramUploadByScriptConfig {
      get { return valueCase_ == ValueOneofCase.ProgramUploadByScriptConfig ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadByScriptConfig) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ProgramUploadByScriptConfig;
      }
    }

    /// <summary>Field number for the "ProgramUploadSkipConfig" field.</summary>
    public const int ProgramUploadSkipConfigFieldNumber = 4;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadSkipConfig ProgramUploadSkipConfig {
      get { return valueCase_ == ValueOneofCase.ProgramUploadSkipConfig ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadSkipConfig) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ProgramUploadSkipConfig;
      }
    }

    /// <summary>
    /// Shared storage for all four members; whenever valueCase_ is not None, its runtime type is
    /// the class that case names.
    /// </summary>
    private object value_;
    /// <summary>Enum of possible cases for the "Value" oneof.</summary>
    public enum ValueOneofCase {
      /// <summary>
      /// None is the state after construction, after ClearValue, and after any member is assigned
      /// null.
      /// </summary>
      None = 0,
      ProgramUploadConfigExtension = 1,
      ProgramUploadByStateMachineConfig = 2,
      ProgramUploadByScriptConfig = 3,
      ProgramUploadSkipConfig = 4,
    }
    /// <summary>
    /// Starts as None because None is the enum's zero value.
    /// </summary>
    private ValueOneofCase valueCase_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ValueOneofCase ValueCase {
      get { return valueCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearValue() {
      // Resets case and slot together, so every getter returns null and InternalWriteTo writes no
      // member.
      valueCase_ = ValueOneofCase.None;
      value_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast yields null for any other type, and the typed overload treats null as unequal.
      return Equals(other as ProgramUploadConfigExtensionOneOf);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ProgramUploadConfigExtensionOneOf other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Inactive members read as null on both sides, so these four checks in effect compare only
      // the active payloads by value.
      if (!object.Equals(ProgramUploadConfigExtension, other.ProgramUploadConfigExtension)) return false;
      if (!object.Equals(ProgramUploadByStateMachineConfig, other.ProgramUploadByStateMachineConfig)) return false;
      if (!object.Equals(ProgramUploadByScriptConfig, other.ProgramUploadByScriptConfig)) return false;
      if (!object.Equals(ProgramUploadSkipConfig, other.ProgramUploadSkipConfig)) return false;
      // Cases are compared as well, after the payload checks.
      if (ValueCase != other.ValueCase) return false;
      // The static Equals treats two null unknown-field sets as equal and a null set against a
      // non-null one as unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Only the active payload adds to the hash: with ProgramUploadByScriptConfig active and
      // payload hash h, the result before unknown fields is 1 ^ h ^ 3.
      if (valueCase_ == ValueOneofCase.ProgramUploadConfigExtension) hash ^= ProgramUploadConfigExtension.GetHashCode();
      if (valueCase_ == ValueOneofCase.ProgramUploadByStateMachineConfig) hash ^= ProgramUploadByStateMachineConfig.GetHashCode();
      if (valueCase_ == ValueOneofCase.ProgramUploadByScriptConfig) hash ^= ProgramUploadByScriptConfig.GetHashCode();
      if (valueCase_ == ValueOneofCase.ProgramUploadSkipConfig) hash ^= ProgramUploadSkipConfig.GetHashCode();
      // Mixing in the case number lets the hash depend on which member is active, not only on the
      // payload.
      hash ^= (int) valueCase_;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces the JSON diagnostic form, which is also what the debugger display uses.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage passes control to InternalWriteTo below, which writes the bytes.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (valueCase_ == ValueOneofCase.ProgramUploadConfigExtension) {
        // Tag 10 is field 1 shifted left by three, ORed with wire type 2 (length-delimited); tags
        // 18, 26 and 34 follow the same rule for fields 2, 3 and 4. WriteMessage writes a length
        // prefix and then the body.
        output.WriteRawTag(10);
        output.WriteMessage(ProgramUploadConfigExtension);
      }
      if (valueCase_ == ValueOneofCase.ProgramUploadByStateMachineConfig) {
        output.WriteRawTag(18);
        output.WriteMessage(ProgramUploadByStateMachineConfig);
      }
      if (valueCase_ == ValueOneofCase.ProgramUploadByScriptConfig) {
        output.WriteRawTag(26);
        output.WriteMessage(ProgramUploadByScriptConfig);
      }
      if (valueCase_ == ValueOneofCase.ProgramUploadSkipConfig) {
        output.WriteRawTag(34);
        output.WriteMessage(ProgramUploadSkipConfig);
      }
      if (_unknownFields != null) {
        // Unknown fields are written after the known member, so bytes read earlier but not
        // understood are still sent on.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (valueCase_ == ValueOneofCase.ProgramUploadConfigExtension) {
        // Each tag below 128 fits in one varint byte, which accounts for the 1; ComputeMessageSize
        // covers the length prefix and the body. This sum must match what InternalWriteTo writes,
        // because enclosing messages write this value as the length prefix.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ProgramUploadConfigExtension);
      }
      if (valueCase_ == ValueOneofCase.ProgramUploadByStateMachineConfig) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ProgramUploadByStateMachineConfig);
      }
      if (valueCase_ == ValueOneofCase.ProgramUploadByScriptConfig) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ProgramUploadByScriptConfig);
      }
      if (valueCase_ == ValueOneofCase.ProgramUploadSkipConfig) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ProgramUploadSkipConfig);
      }
      if (_unknownFields != null) {
        // Adds the unknown fields' exact encoded length, matching the bytes they add in
        // InternalWriteTo.
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ProgramUploadConfigExtensionOneOf other) {
      // Merging from null changes nothing, including the unknown fields.
      if (other == null) {
        return;
      }
      // With a source case of None, the switch does nothing and only unknown fields are merged.
      switch (other.ValueCase) {
        case ValueOneofCase.ProgramUploadConfigExtension:
          // If this instance holds a different case, the getter returns null, so a new empty
          // payload is set here, which switches the case and discards the old member before the
          // merge.
          if (ProgramUploadConfigExtension == null) {
            ProgramUploadConfigExtension = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadConfigExtension();
          }
          // With a matching case, the source's payload merges into the existing one instead of
          // replacing it.
          ProgramUploadConfigExtension.MergeFrom(other.ProgramUploadConfigExtension);
          break;
        case ValueOneofCase.ProgramUploadByStateMachineConfig:
          if (ProgramUploadByStateMachineConfig == null) {
            ProgramUploadByStateMachineConfig = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadByStateMachineConfig();
          }
          ProgramUploadByStateMachineConfig.MergeFrom(other.ProgramUploadByStateMachineConfig);
          break;
        case ValueOneofCase.ProgramUploadByScriptConfig:
          if (ProgramUploadByScriptConfig == null) {
            ProgramUploadByScriptConfig = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadByScriptConfig();
          }
          ProgramUploadByScriptConfig.MergeFrom(other.ProgramUploadByScriptConfig);
          break;
        case ValueOneofCase.ProgramUploadSkipConfig:
          if (ProgramUploadSkipConfig == null) {
            ProgramUploadSkipConfig = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadSkipConfig();
          }
          ProgramUploadSkipConfig.MergeFrom(other.ProgramUploadSkipConfig);
          break;
      }

      // Returns the combined set, which is non-null if either side had unknown fields.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage passes control to InternalMergeFrom below.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed below, including a known field number sent with a different wire
            // type, is kept as an unknown field.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A new builder is made for each occurrence. If field 1 is already active, its current
            // contents are copied in first, so repeated occurrences in the stream merge rather
            // than overwrite.
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadConfigExtension subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadConfigExtension();
            if (valueCase_ == ValueOneofCase.ProgramUploadConfigExtension) {
              subBuilder.MergeFrom(ProgramUploadConfigExtension);
            }
            // The embedded message is read on top of whatever the builder already holds.
            input.ReadMessage(subBuilder);
            // Assigning through the setter makes field 1 the active case. Any other member read
            // earlier is dropped, so the last oneof member in the stream wins.
            ProgramUploadConfigExtension = subBuilder;
            break;
          }
          // Field 2 follows the same copy-merge-assign steps as field 1.
          case 18: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadByStateMachineConfig subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadByStateMachineConfig();
            if (valueCase_ == ValueOneofCase.ProgramUploadByStateMachineConfig) {
              subBuilder.MergeFrom(ProgramUploadByStateMachineConfig);
            }
            input.ReadMessage(subBuilder);
            ProgramUploadByStateMachineConfig = subBuilder;
            break;
          }
          // Field 3 follows the same steps; reading it after field 2 replaces field 2 entirely.
          case 26: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadByScriptConfig subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadByScriptConfig();
            if (valueCase_ == ValueOneofCase.ProgramUploadByScriptConfig) {
              subBuilder.MergeFrom(ProgramUploadByScriptConfig);
            }
            input.ReadMessage(subBuilder);
            ProgramUploadByScriptConfig = subBuilder;
            break;
          }
          // Field 4 follows the same steps; it merges only with an earlier field 4, never with
          // another member.
          case 34: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadSkipConfig subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadSkipConfig();
            if (valueCase_ == ValueOneofCase.ProgramUploadSkipConfig) {
              subBuilder.MergeFrom(ProgramUploadSkipConfig);
            }
            input.ReadMessage(subBuilder);
            ProgramUploadSkipConfig = subBuilder;
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
