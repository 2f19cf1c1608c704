/*
 * Holds exactly one of four nested trigger-settings messages, or none, as a protobuf oneof named
 * "value", and supports copying, merging, comparing and binary serialization of that choice. One
 * object slot (value_) and one case tag (valueCase_) are shared by all four typed properties:
 * setting any property overwrites the slot and retags it, so only the last assignment survives.
 * Serialization goes through WriteTo into InternalWriteTo, and sizing through CalculateSize; both
 * emit only the active case plus any preserved unknown fields. Parsing goes through
 * MergeFrom(CodedInputStream) into InternalMergeFrom, which reads tags until the input ends and
 * keeps unrecognized fields rather than dropping them.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Lanlafen.DORSANEX.Grpc.ProtoContracts {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class EventTriggerBaseSettingsInfoOneOf : pb::IMessage<EventTriggerBaseSettingsInfoOneOf>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory builds an empty instance for each parse; instances start with
    /// ValueCase None.
    /// </summary>
    private static readonly pb::MessageParser<EventTriggerBaseSettingsInfoOneOf> _parser = new pb::MessageParser<EventTriggerBaseSettingsInfoOneOf>(() => new EventTriggerBaseSettingsInfoOneOf());
    /// <summary>
    /// Fields read from the wire that match no known tag; kept so they are written back out
    /// unchanged and take part in equality and hashing. Stays null until one is seen.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>Field number for the "event_trigger_base_settings_info" field.</summary>
    public const int EventTriggerBaseSettingsInfoFieldNumber = 1;

    /// <summary>Field number for the "event_snapshot_trigger_settings_info" field.</summary>
    public const int EventSnapshotTriggerSettingsInfoFieldNumber = 2;

    /// <summary>Field number for the "event_state_trigger_settings_info" field.</summary>
    public const int EventStateTriggerSettingsInfoFieldNumber = 3;

    /// <summary>Field number for the "event_timer_trigger_settings_info" field.</summary>
    public const int EventTimerTriggerSettingsInfoFieldNumber = 4;

    /// <summary>
    /// Single storage slot for whichever case is active; its runtime type must always match
    /// valueCase_, since each getter casts it without a type check.
    /// </summary>
    private object value_;
    /// <summary>Enum of possible cases for the "value" oneof.</summary>
    public enum ValueOneofCase {
      /// <summary>
      /// None means no case is set; value_ is then null after ClearValue or after a null
      /// assignment.
      /// </summary>
      None = 0,
      EventTriggerBaseSettingsInfo = 1,
      EventSnapshotTriggerSettingsInfo = 2,
      EventStateTriggerSettingsInfo = 3,
      EventTimerTriggerSettingsInfo = 4,
    }
    /// <summary>
    /// Discriminator for value_; only the setters, ClearValue and the parse path change it.
    /// </summary>
    private ValueOneofCase valueCase_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<EventTriggerBaseSettingsInfoOneOf> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks the descriptor up by its position in the generated file descriptor's message list,
      // so that position must stay in step with the message order in the schema.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[220]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EventTriggerBaseSettingsInfoOneOf() {
      // Hook for a partial-class extension; the copy constructor chains here too, so it runs for
      // every new instance.
      OnConstruction();
    }

    /// <summary>
    /// Has no effect unless another part of this partial class supplies a body.
    /// </summary>
    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EventTriggerBaseSettingsInfoOneOf(EventTriggerBaseSettingsInfoOneOf other) : this() {
      // Deep-copies only the active case through its Clone; when other.ValueCase is None nothing
      // is assigned and this copy stays None.
      switch (other.ValueCase) {
        case ValueOneofCase.EventTriggerBaseSettingsInfo:
          EventTriggerBaseSettingsInfo = other.EventTriggerBaseSettingsInfo.Clone();
          break;
        case ValueOneofCase.EventSnapshotTriggerSettingsInfo:
          EventSnapshotTriggerSettingsInfo = other.EventSnapshotTriggerSettingsInfo.Clone();
          break;
        case ValueOneofCase.EventStateTriggerSettingsInfo:
          EventStateTriggerSettingsInfo = other.EventStateTriggerSettingsInfo.Clone();
          break;
        case ValueOneofCase.EventTimerTriggerSettingsInfo:
          EventTimerTriggerSettingsInfo = other.EventTimerTriggerSettingsInfo.Clone();
          break;
      }

      // Unknown fields are cloned as well, so later edits to either object's unknown fields do not
      // show up in the other.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EventTriggerBaseSettingsInfoOneOf Clone() {
      // Returns a deep copy through the copy constructor, not a shared reference.
      return new EventTriggerBaseSettingsInfoOneOf(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.EventTriggerBaseSettingsInfo EventTriggerBaseSettingsInfo {
      // Returns null whenever another case is active, even though value_ then holds a different
      // message.
      get { return valueCase_ == ValueOneofCase.EventTriggerBaseSettingsInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.EventTriggerBaseSettingsInfo) value_ : null; }
      set {
        // Assigning a message here discards whatever other case was stored; assigning null clears
        // the oneof to None instead of leaving this case set with no value.
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.EventTriggerBaseSettingsInfo;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.EventSnapshotTriggerSettingsInfo EventSnapshotTriggerSettingsInfo {
      // Same pattern as the property above: null unless this case is active.
      get { return valueCase_ == ValueOneofCase.EventSnapshotTriggerSettingsInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.EventSnapshotTriggerSettingsInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.EventSnapshotTriggerSettingsInfo;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.EventStateTriggerSettingsInfo EventStateTriggerSettingsInfo {
      // Same pattern: null unless the state-trigger case is active.
      get { return valueCase_ == ValueOneofCase.EventStateTriggerSettingsInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.EventStateTriggerSettingsInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.EventStateTriggerSettingsInfo;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.EventTimerTriggerSettingsInfo EventTimerTriggerSettingsInfo {
      // Same pattern: null unless the timer-trigger case is active.
      get { return valueCase_ == ValueOneofCase.EventTimerTriggerSettingsInfo ? (global::Lanlafen.DORSANEX.Grpc.ProtoContracts.EventTimerTriggerSettingsInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.EventTimerTriggerSettingsInfo;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ValueOneofCase ValueCase {
      // Read this before reading a typed property, because the inactive properties all return
      // null.
      get { return valueCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearValue() {
      // Resets both the tag and the slot together, so the shared invariant between them is kept.
      valueCase_ = ValueOneofCase.None;
      value_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // A non-matching type becomes null through the as cast and so compares unequal.
      return Equals(other as EventTriggerBaseSettingsInfoOneOf);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(EventTriggerBaseSettingsInfoOneOf other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Inactive properties return null on both sides and compare equal, so only the active case's
      // message comparison can fail here.
      if (!object.Equals(EventTriggerBaseSettingsInfo, other.EventTriggerBaseSettingsInfo)) return false;
      if (!object.Equals(EventSnapshotTriggerSettingsInfo, other.EventSnapshotTriggerSettingsInfo)) return false;
      if (!object.Equals(EventStateTriggerSettingsInfo, other.EventStateTriggerSettingsInfo)) return false;
      if (!object.Equals(EventTimerTriggerSettingsInfo, other.EventTimerTriggerSettingsInfo)) return false;
      // Catches the case where both sides are None versus one set case; for example, two instances
      // whose properties all read null still differ if their tags differ.
      if (ValueCase != other.ValueCase) return false;
      // Unknown fields count toward equality, so two messages with the same known content but
      // different unrecognized data are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the active value's hash, the case number and the unknown fields,
      // so equal messages by Equals get equal hashes.
      int hash = 1;
      if (valueCase_ == ValueOneofCase.EventTriggerBaseSettingsInfo) hash ^= EventTriggerBaseSettingsInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.EventSnapshotTriggerSettingsInfo) hash ^= EventSnapshotTriggerSettingsInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.EventStateTriggerSettingsInfo) hash ^= EventStateTriggerSettingsInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.EventTimerTriggerSettingsInfo) hash ^= EventTimerTriggerSettingsInfo.GetHashCode();
      // Mixing in the case number separates an empty instance (hash 1 XOR 0) from one holding a
      // default sub-message.
      hash ^= (int) valueCase_;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces the JSON diagnostic form, which the DebuggerDisplay attribute on the class also
      // shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to the buffer-based path, which calls InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // At most one of these four branches runs, because valueCase_ holds a single case.
      if (valueCase_ == ValueOneofCase.EventTriggerBaseSettingsInfo) {
        // Tag byte is (field number << 3) | 2 for a length-delimited field: field 1 gives 10, 2
        // gives 18, 3 gives 26, 4 gives 34; the parse switch must use the same values.
        output.WriteRawTag(10);
        output.WriteMessage(EventTriggerBaseSettingsInfo);
      }
      if (valueCase_ == ValueOneofCase.EventSnapshotTriggerSettingsInfo) {
        output.WriteRawTag(18);
        output.WriteMessage(EventSnapshotTriggerSettingsInfo);
      }
      if (valueCase_ == ValueOneofCase.EventStateTriggerSettingsInfo) {
        output.WriteRawTag(26);
        output.WriteMessage(EventStateTriggerSettingsInfo);
      }
      if (valueCase_ == ValueOneofCase.EventTimerTriggerSettingsInfo) {
        output.WriteRawTag(34);
        output.WriteMessage(EventTimerTriggerSettingsInfo);
      }
      // Unknown fields are written after the known case, so a round trip keeps them.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must add up to exactly the bytes InternalWriteTo emits, since callers use it to size
      // buffers and length prefixes.
      int size = 0;
      if (valueCase_ == ValueOneofCase.EventTriggerBaseSettingsInfo) {
        // One byte for the tag (all four tags fit in one varint byte) plus the nested message's
        // length prefix and body as computed by the library.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EventTriggerBaseSettingsInfo);
      }
      if (valueCase_ == ValueOneofCase.EventSnapshotTriggerSettingsInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EventSnapshotTriggerSettingsInfo);
      }
      if (valueCase_ == ValueOneofCase.EventStateTriggerSettingsInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EventStateTriggerSettingsInfo);
      }
      if (valueCase_ == ValueOneofCase.EventTimerTriggerSettingsInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EventTimerTriggerSettingsInfo);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(EventTriggerBaseSettingsInfoOneOf other) {
      // A null source is ignored rather than throwing.
      if (other == null) {
        return;
      }
      // If other is None, no case is touched here and only unknown fields are merged below.
      switch (other.ValueCase) {
        case ValueOneofCase.EventTriggerBaseSettingsInfo:
          // The getter returns null when a different case is active, so a new instance is created
          // and the old case is replaced, not combined.
          if (EventTriggerBaseSettingsInfo == null) {
            EventTriggerBaseSettingsInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.EventTriggerBaseSettingsInfo();
          }
          // Merging into the existing message combines fields of the same case instead of
          // overwriting them.
          EventTriggerBaseSettingsInfo.MergeFrom(other.EventTriggerBaseSettingsInfo);
          break;
        case ValueOneofCase.EventSnapshotTriggerSettingsInfo:
          if (EventSnapshotTriggerSettingsInfo == null) {
            EventSnapshotTriggerSettingsInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.EventSnapshotTriggerSettingsInfo();
          }
          EventSnapshotTriggerSettingsInfo.MergeFrom(other.EventSnapshotTriggerSettingsInfo);
          break;
        case ValueOneofCase.EventStateTriggerSettingsInfo:
          if (EventStateTriggerSettingsInfo == null) {
            EventStateTriggerSettingsInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.EventStateTriggerSettingsInfo();
          }
          EventStateTriggerSettingsInfo.MergeFrom(other.EventStateTriggerSettingsInfo);
          break;
        case ValueOneofCase.EventTimerTriggerSettingsInfo:
          if (EventTimerTriggerSettingsInfo == null) {
            EventTimerTriggerSettingsInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.EventTimerTriggerSettingsInfo();
          }
          EventTimerTriggerSettingsInfo.MergeFrom(other.EventTimerTriggerSettingsInfo);
          break;
      }
      // The library combines the two unknown-field sets and returns the result, which can still be
      // null when neither side has any.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Hands off to the buffer-based path, which calls InternalMergeFrom below.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length-limited message, which
      // ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          // Any tag other than the four known ones, including a known field number with an
          // unexpected wire type, is stored as an unknown field.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.EventTriggerBaseSettingsInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.EventTriggerBaseSettingsInfo();
            // A repeated occurrence of the same field on the wire merges into the earlier value; a
            // different case's prior value is not carried over.
            if (valueCase_ == ValueOneofCase.EventTriggerBaseSettingsInfo) {
              subBuilder.MergeFrom(EventTriggerBaseSettingsInfo);
            }
            // Reads the length prefix, then parses that many bytes into subBuilder.
            input.ReadMessage(subBuilder);
            // The setter switches the case, so if several cases appear on the wire the last one
            // read wins.
            EventTriggerBaseSettingsInfo = subBuilder;
            break;
          }
          case 18: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.EventSnapshotTriggerSettingsInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.EventSnapshotTriggerSettingsInfo();
            if (valueCase_ == ValueOneofCase.EventSnapshotTriggerSettingsInfo) {
              subBuilder.MergeFrom(EventSnapshotTriggerSettingsInfo);
            }
            input.ReadMessage(subBuilder);
            EventSnapshotTriggerSettingsInfo = subBuilder;
            break;
          }
          case 26: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.EventStateTriggerSettingsInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.EventStateTriggerSettingsInfo();
            if (valueCase_ == ValueOneofCase.EventStateTriggerSettingsInfo) {
              subBuilder.MergeFrom(EventStateTriggerSettingsInfo);
            }
            input.ReadMessage(subBuilder);
            EventStateTriggerSettingsInfo = subBuilder;
            break;
          }
          // Tag 34 is field 4 with the length-delimited wire type, the timer-trigger case.
          case 34: {
            global::Lanlafen.DORSANEX.Grpc.ProtoContracts.EventTimerTriggerSettingsInfo subBuilder = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.EventTimerTriggerSettingsInfo();
            if (valueCase_ == ValueOneofCase.EventTimerTriggerSettingsInfo) {
              subBuilder.MergeFrom(EventTimerTriggerSettingsInfo);
            }
            input.ReadMessage(subBuilder);
            // Assigning through the setter keeps value_ and valueCase_ consistent, as in the other
            // three branches.
            EventTimerTriggerSettingsInfo = subBuilder;
            break;
          }
        }
      }
    }

  }
}
