/*
 * Holds at most one of four trigger-settings sub-messages in a single shared slot, value_, with
 * valueCase_ recording which one it is. Each of the four properties reads that slot only when its
 * case is active and takes it over when set. Copying, equality, hashing, sizing and writing all
 * branch on the case, so only the active sub-message is cloned, compared or emitted. Parsing reads
 * tags 10, 18, 26 and 34 (fields 1 to 4, length-delimited). A repeated occurrence of the active
 * case merges into the held value, while any other tag is kept as an unknown field and written
 * back after the known field.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Lanlafen.DORSANEX.Grpc.ProtoContracts {

#region Messages
/// <summary>
/// DTO-MESSAGE
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class StateTriggerBaseSettingsInfoOneOf : pb::IMessage<StateTriggerBaseSettingsInfoOneOf>
    , pb::IBufferMessage
{
    /// <summary>
    /// Shared parser whose factory yields an empty message (case None), which the parsing methods
    /// then fill.
    /// </summary>
    private static readonly pb::MessageParser<StateTriggerBaseSettingsInfoOneOf> _parser = new pb::MessageParser<StateTriggerBaseSettingsInfoOneOf>(() => new StateTriggerBaseSettingsInfoOneOf());
    /// <summary>
    /// Stays null until an unrecognised field is parsed or merged in; kept so that re-serialising
    /// does not drop fields this type does not define.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Field number for the "StateTriggerBaseSettingsInfo" field.
    /// </summary>
    public const int StateTriggerBaseSettingsInfoFieldNumber = 1;

    /// <summary>
    /// Field number for the "StateSnapshotTriggerSettingsInfo" field.
    /// </summary>
    public const int StateSnapshotTriggerSettingsInfoFieldNumber = 2;

    /// <summary>
    /// Field number for the "StateStateTriggerSettingsInfo" field.
    /// </summary>
    public const int StateStateTriggerSettingsInfoFieldNumber = 3;

    /// <summary>
    /// Field number for the "StateTimerTriggerSettingsInfo" field.
    /// </summary>
    public const int StateTimerTriggerSettingsInfoFieldNumber = 4;

    /// <summary>
    /// One slot for all four alternatives; its runtime type agrees with valueCase_ as long as it is
    /// changed only through the four setters or ClearValue.
    /// </summary>
    object value_;
    /// <summary>Enum of possible cases for the "Value" oneof.</summary>
    public enum ValueOneofCase
    {
        /// <summary>
        /// None pairs with a null value_; the other members use the same numbers as the
        /// field-number constants above.
        /// </summary>
        None = 0,
        StateTriggerBaseSettingsInfo = 1,
        StateSnapshotTriggerSettingsInfo = 2,
        StateStateTriggerSettingsInfo = 3,
        StateTimerTriggerSettingsInfo = 4,
    }
    /// <summary>
    /// A freshly built message has no alternative set, so all four getters return null.
    /// </summary>
    private ValueOneofCase valueCase_ = ValueOneofCase.None;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<StateTriggerBaseSettingsInfoOneOf> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
        // Looks the descriptor up by position in the shared reflection class's message list, so
        // this index has to stay in step with that list.
        get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[235]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StateTriggerBaseSettingsInfoOneOf() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StateTriggerBaseSettingsInfoOneOf(StateTriggerBaseSettingsInfoOneOf other) : this() {
      // Deep-copies only the active alternative; when the source is None, the switch matches
      // nothing and the copy stays empty.
      switch (other.ValueCase) {
        case ValueOneofCase.StateTriggerBaseSettingsInfo:
          StateTriggerBaseSettingsInfo = other.StateTriggerBaseSettingsInfo.Clone();
          break;
        case ValueOneofCase.StateSnapshotTriggerSettingsInfo:
          StateSnapshotTriggerSettingsInfo = other.StateSnapshotTriggerSettingsInfo.Clone();
          break;
        case ValueOneofCase.StateStateTriggerSettingsInfo:
          StateStateTriggerSettingsInfo = other.StateStateTriggerSettingsInfo.Clone();
          break;
        case ValueOneofCase.StateTimerTriggerSettingsInfo:
          StateTimerTriggerSettingsInfo = other.StateTimerTriggerSettingsInfo.Clone();
          break;
      }

      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StateTriggerBaseSettingsInfoOneOf Clone() {
      // Deep copy through the copy constructor, so later changes to the clone's sub-message do not
      // reach this message.
      return new StateTriggerBaseSettingsInfoOneOf(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StateTriggerBaseSettingsInfo StateTriggerBaseSettingsInfo {
      // Returns null rather than casting when another case is active, so reading an inactive
      // alternative never throws.
      get { return valueCase_ == ValueOneofCase.StateTriggerBaseSettingsInfo ? (StateTriggerBaseSettingsInfo) value_ : null; }
      set {
        // Assigning any alternative replaces whatever the slot held. For example, after setting
        // the timer settings, setting the base settings makes StateTimerTriggerSettingsInfo return
        // null.
        value_ = value;
        // Assigning null clears the case to None, even if a different alternative was active
        // before, because value_ is overwritten either way.
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.StateTriggerBaseSettingsInfo;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StateSnapshotTriggerSettingsInfo StateSnapshotTriggerSettingsInfo {
      get { return valueCase_ == ValueOneofCase.StateSnapshotTriggerSettingsInfo ? (StateSnapshotTriggerSettingsInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.StateSnapshotTriggerSettingsInfo;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StateStateTriggerSettingsInfo StateStateTriggerSettingsInfo {
      get { return valueCase_ == ValueOneofCase.StateStateTriggerSettingsInfo ? (StateStateTriggerSettingsInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.StateStateTriggerSettingsInfo;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StateTimerTriggerSettingsInfo StateTimerTriggerSettingsInfo {
      get { return valueCase_ == ValueOneofCase.StateTimerTriggerSettingsInfo ? (StateTimerTriggerSettingsInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.StateTimerTriggerSettingsInfo;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ValueOneofCase ValueCase {
      get { return valueCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearValue() {
      // Resets both fields together so that the case and the slot never disagree.
      valueCase_ = ValueOneofCase.None;
      value_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as StateTriggerBaseSettingsInfoOneOf);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(StateTriggerBaseSettingsInfoOneOf other) {
      // A null argument is never equal; the same reference is equal without further checks.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Inactive getters return null, so these four comparisons end up comparing only the active
      // sub-message by its own Equals.
      if (!object.Equals(StateTriggerBaseSettingsInfo, other.StateTriggerBaseSettingsInfo)) return false;
      if (!object.Equals(StateSnapshotTriggerSettingsInfo, other.StateSnapshotTriggerSettingsInfo)) return false;
      if (!object.Equals(StateStateTriggerSettingsInfo, other.StateStateTriggerSettingsInfo)) return false;
      if (!object.Equals(StateTimerTriggerSettingsInfo, other.StateTimerTriggerSettingsInfo)) return false;
      if (ValueCase != other.ValueCase) return false;
      // Unknown fields take part in equality, so two messages with the same alternative but
      // different unrecognised fields differ.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // XORs the active sub-message's hash with the case number. For example, an empty message
      // with no unknown fields hashes to 1 ^ 0 = 1.
      int hash = 1;
      if (valueCase_ == ValueOneofCase.StateTriggerBaseSettingsInfo) hash ^= StateTriggerBaseSettingsInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.StateSnapshotTriggerSettingsInfo) hash ^= StateSnapshotTriggerSettingsInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.StateStateTriggerSettingsInfo) hash ^= StateStateTriggerSettingsInfo.GetHashCode();
      if (valueCase_ == ValueOneofCase.StateTimerTriggerSettingsInfo) hash ^= StateTimerTriggerSettingsInfo.GetHashCode();
      hash ^= (int) valueCase_;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as diagnostic JSON; the class's DebuggerDisplay attribute uses this as
      // well.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Routes through the buffer-based writer, which ends up in InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (valueCase_ == ValueOneofCase.StateTriggerBaseSettingsInfo) {
        // Tag 10 is (1 << 3) | 2: field 1 with the length-delimited wire type, followed by the
        // length-prefixed sub-message.
        output.WriteRawTag(10);
        output.WriteMessage(StateTriggerBaseSettingsInfo);
      }
      if (valueCase_ == ValueOneofCase.StateSnapshotTriggerSettingsInfo) {
        output.WriteRawTag(18);
        output.WriteMessage(StateSnapshotTriggerSettingsInfo);
      }
      if (valueCase_ == ValueOneofCase.StateStateTriggerSettingsInfo) {
        output.WriteRawTag(26);
        output.WriteMessage(StateStateTriggerSettingsInfo);
      }
      if (valueCase_ == ValueOneofCase.StateTimerTriggerSettingsInfo) {
        output.WriteRawTag(34);
        output.WriteMessage(StateTimerTriggerSettingsInfo);
      }
      // Unknown fields are written last, after whichever known field is active.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (valueCase_ == ValueOneofCase.StateTriggerBaseSettingsInfo) {
        // Each tag (10, 18, 26, 34) is below 128 and so takes one varint byte; ComputeMessageSize
        // adds the sub-message's length prefix to its body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(StateTriggerBaseSettingsInfo);
      }
      if (valueCase_ == ValueOneofCase.StateSnapshotTriggerSettingsInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(StateSnapshotTriggerSettingsInfo);
      }
      if (valueCase_ == ValueOneofCase.StateStateTriggerSettingsInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(StateStateTriggerSettingsInfo);
      }
      if (valueCase_ == ValueOneofCase.StateTimerTriggerSettingsInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(StateTimerTriggerSettingsInfo);
      }
      // Must match what InternalWriteTo emits for unknown fields, or the size written ahead of
      // this message would be wrong.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(StateTriggerBaseSettingsInfoOneOf other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // When other's case differs from this one, the getter returns null, so a new sub-message is
      // created and the setter switches the case, which drops the value held before. When the
      // cases match, other's fields merge into the existing sub-message in place.
      switch (other.ValueCase) {
        case ValueOneofCase.StateTriggerBaseSettingsInfo:
          if (StateTriggerBaseSettingsInfo == null) {
            StateTriggerBaseSettingsInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateTriggerBaseSettingsInfo();
          }
          StateTriggerBaseSettingsInfo.MergeFrom(other.StateTriggerBaseSettingsInfo);
          break;
        case ValueOneofCase.StateSnapshotTriggerSettingsInfo:
          if (StateSnapshotTriggerSettingsInfo == null) {
            StateSnapshotTriggerSettingsInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateSnapshotTriggerSettingsInfo();
          }
          StateSnapshotTriggerSettingsInfo.MergeFrom(other.StateSnapshotTriggerSettingsInfo);
          break;
        case ValueOneofCase.StateStateTriggerSettingsInfo:
          if (StateStateTriggerSettingsInfo == null) {
            StateStateTriggerSettingsInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateStateTriggerSettingsInfo();
          }
          StateStateTriggerSettingsInfo.MergeFrom(other.StateStateTriggerSettingsInfo);
          break;
        case ValueOneofCase.StateTimerTriggerSettingsInfo:
          if (StateTimerTriggerSettingsInfo == null) {
            StateTimerTriggerSettingsInfo = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateTimerTriggerSettingsInfo();
          }
          StateTimerTriggerSettingsInfo.MergeFrom(other.StateTimerTriggerSettingsInfo);
          break;
      }

      // Unknown fields from both messages are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Routes through the buffer-based parser, which ends up in InternalMergeFrom below.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // Splits the tags into two switches around 18: tags 10 and 18 go to the first and 26 and
        // 34 to the second. Any other tag in either half goes to the unknown-field set.
        if (tag <= 18) {
          switch(tag) {
            default: {
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            }
            case 10: {
              // Starts from a fresh sub-message and, if this same alternative is already active,
              // first copies the current value into it. A field repeated in the input therefore
              // merges with the earlier one, while a different active alternative is simply
              // replaced.
              StateTriggerBaseSettingsInfo subBuilder = new StateTriggerBaseSettingsInfo();
              if (valueCase_ == ValueOneofCase.StateTriggerBaseSettingsInfo) {
                subBuilder.MergeFrom(StateTriggerBaseSettingsInfo);
              }
              // Reads the length-prefixed sub-message into the builder, merging over whatever was
              // copied into it.
              input.ReadMessage(subBuilder);
              // Assigning through the setter also sets valueCase_, so the newly parsed alternative
              // becomes the active one.
              StateTriggerBaseSettingsInfo = subBuilder;
              break;
            }
            case 18: {
              // Same merge-then-replace pattern for field 2; it switches the case away from any
              // other active alternative.
              StateSnapshotTriggerSettingsInfo subBuilder = new StateSnapshotTriggerSettingsInfo();
              if (valueCase_ == ValueOneofCase.StateSnapshotTriggerSettingsInfo) {
                subBuilder.MergeFrom(StateSnapshotTriggerSettingsInfo);
              }
              input.ReadMessage(subBuilder);
              StateSnapshotTriggerSettingsInfo = subBuilder;
              break;
            }
          }
        } else {
          switch(tag) {
            default: {
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            }
            case 26: {
              // Same pattern for field 3, tag 26 being (3 << 3) | 2.
              StateStateTriggerSettingsInfo subBuilder = new StateStateTriggerSettingsInfo();
              if (valueCase_ == ValueOneofCase.StateStateTriggerSettingsInfo) {
                subBuilder.MergeFrom(StateStateTriggerSettingsInfo);
              }
              input.ReadMessage(subBuilder);
              StateStateTriggerSettingsInfo = subBuilder;
              break;
            }
            case 34: {
              // Same pattern for field 4, tag 34 being (4 << 3) | 2; the last of these four tags
              // read from the input decides the final case.
              StateTimerTriggerSettingsInfo subBuilder = new StateTimerTriggerSettingsInfo();
              if (valueCase_ == ValueOneofCase.StateTimerTriggerSettingsInfo) {
                subBuilder.MergeFrom(StateTimerTriggerSettingsInfo);
              }
              input.ReadMessage(subBuilder);
              StateTimerTriggerSettingsInfo = subBuilder;
              break;
            }
          }
        }
      }
    }

  }

#endregion

}

#endregion Designer generated code
