/*
 * Holds one of five OPC UA read-rule messages, or none, and converts it to and from the Protocol
 * Buffers binary format. The chosen rule lives in one object field, and a case enum records which
 * rule it is. Each typed property reads through that enum, and each setter replaces whatever was
 * stored before. Copying, merging, hashing, sizing and writing all branch on the case, so only the
 * active rule takes part. Tags not listed here are parsed into an unknown-field set, which is then
 * carried through copy, merge, equality, hashing and writing.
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
/// The debugger shows the JSON diagnostic text from ToString instead of the type name.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class OpcUaReadRuleOneOf : pb::IMessage<OpcUaReadRuleOneOf>
    , pb::IBufferMessage
{
    /// <summary>
    /// The parser's factory creates an empty instance with case None, and InternalMergeFrom then
    /// fills it.
    /// </summary>
    private static readonly pb::MessageParser<OpcUaReadRuleOneOf> _parser = new pb::MessageParser<OpcUaReadRuleOneOf>(() => new OpcUaReadRuleOneOf());
    /// <summary>
    /// Stays null until an unrecognised tag is parsed or unknown fields are cloned or merged in;
    /// GetHashCode, InternalWriteTo and CalculateSize test for null before using it.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<OpcUaReadRuleOneOf> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up the descriptor by its position in ContractsReflection's message list, so this
      // index ties the class to that list's ordering.
      get { return ContractsReflection.Descriptor.MessageTypes[224]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaReadRuleOneOf() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaReadRuleOneOf(OpcUaReadRuleOneOf other) : this() {
      // Only the active case is cloned, because the other typed getters would return null; the
      // copy starts with the same case and a cloned sub-message.
      switch (other.ValueCase) {
        case ValueOneofCase.OpcUaReadRule:
          OpcUaReadRule = other.OpcUaReadRule.Clone();
          break;
        case ValueOneofCase.OpcUaReadAsComplexTypeRule:
          OpcUaReadAsComplexTypeRule = other.OpcUaReadAsComplexTypeRule.Clone();
          break;
        case ValueOneofCase.OpcUaReadByScriptRule:
          OpcUaReadByScriptRule = other.OpcUaReadByScriptRule.Clone();
          break;
        case ValueOneofCase.OpcUaReadBySubscriptionRule:
          OpcUaReadBySubscriptionRule = other.OpcUaReadBySubscriptionRule.Clone();
          break;
        case ValueOneofCase.OpcUaReadSkipRule:
          OpcUaReadSkipRule = other.OpcUaReadSkipRule.Clone();
          break;
      }

      // Unknown fields are cloned too, so writing the copy emits the same unrecognised tags.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaReadRuleOneOf Clone() {
      // Reuses the copy constructor, so only the active case and the unknown fields are cloned.
      return new OpcUaReadRuleOneOf(this);
    }

    /// <summary>Field number for the "OpcUaReadRule" field.</summary>
    public const int OpcUaReadRuleFieldNumber = 1;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaReadRule OpcUaReadRule {
      // The cast holds because value_ is only assigned by the five setters and ClearValue, each of
      // which records the matching case; while any other case is active this returns null.
      get { return valueCase_ == ValueOneofCase.OpcUaReadRule ? (OpcUaReadRule) value_ : null; }
      set {
        value_ = value;
        // Assigning null sets the case to None even when a different rule was active, so it clears
        // that rule too. Assigning a rule replaces whichever case was stored, e.g. with a skip
        // rule set, assigning a new OpcUaReadRule makes ValueCase OpcUaReadRule and
        // OpcUaReadSkipRule reads null.
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.OpcUaReadRule;
      }
    }

    /// <summary>Field number for the "OpcUaReadAsComplexTypeRule" field.</summary>
    public const int OpcUaReadAsComplexTypeRuleFieldNumber = 2;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaReadAsComplexTypeRule OpcUaReadAsComplexTypeRule {
      get { return valueCase_ == ValueOneofCase.OpcUaReadAsComplexTypeRule ? (OpcUaReadAsComplexTypeRule) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.OpcUaReadAsComplexTypeRule;
      }
    }

    /// <summary>Field number for the "OpcUaReadByScriptRule" field.</summary>
    public const int OpcUaReadByScriptRuleFieldNumber = 3;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaReadByScriptRule OpcUaReadByScriptRule {
      get { return valueCase_ == ValueOneofCase.OpcUaReadByScriptRule ? (OpcUaReadByScriptRule) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.OpcUaReadByScriptRule;
      }
    }

    /// <summary>Field number for the "OpcUaReadBySubscriptionRule" field.</summary>
    public const int OpcUaReadBySubscriptionRuleFieldNumber = 4;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaReadBySubscriptionRule OpcUaReadBySubscriptionRule {
      get { return valueCase_ == ValueOneofCase.OpcUaReadBySubscriptionRule ? (OpcUaReadBySubscriptionRule) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.OpcUaReadBySubscriptionRule;
      }
    }

    /// <summary>Field number for the "OpcUaReadSkipRule" field.</summary>
    public const int OpcUaReadSkipRuleFieldNumber = 5;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OpcUaReadSkipRule OpcUaReadSkipRule {
      get { return valueCase_ == ValueOneofCase.OpcUaReadSkipRule ? (OpcUaReadSkipRule) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.OpcUaReadSkipRule;
      }
    }

    /// <summary>
    /// One slot is shared by all five rule properties; when it is non-null, its type matches
    /// valueCase_, because every writer updates both together.
    /// </summary>
    private object value_;
    /// <summary>Enum of possible cases for the "Value" oneof.</summary>
    public enum ValueOneofCase {
      /// <summary>
      /// The values equal the field-number constants of the matching properties, and None (0) means
      /// no rule is stored.
      /// </summary>
      None = 0,
      OpcUaReadRule = 1,
      OpcUaReadAsComplexTypeRule = 2,
      OpcUaReadByScriptRule = 3,
      OpcUaReadBySubscriptionRule = 4,
      OpcUaReadSkipRule = 5,
    }

    /// <summary>
    /// Starts at None, so a new or empty parsed message reports no rule.
    /// </summary>
    private ValueOneofCase valueCase_ = ValueOneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ValueOneofCase ValueCase {
      get { return valueCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearValue() {
      // Resets the case and the object together, which keeps the pairing the typed getters rely
      // on.
      valueCase_ = ValueOneofCase.None;
      value_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Any argument that is not this type, including null, becomes null and so compares unequal.
      return Equals(other as OpcUaReadRuleOneOf);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(OpcUaReadRuleOneOf other) {
      // Null is never equal, and the same reference is equal without comparing fields.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Each getter returns null outside its case, so these checks compare the active rules by
      // value and treat inactive ones as matching nulls.
      if (!object.Equals(OpcUaReadRule, other.OpcUaReadRule)) return false;
      if (!object.Equals(OpcUaReadAsComplexTypeRule, other.OpcUaReadAsComplexTypeRule)) return false;
      if (!object.Equals(OpcUaReadByScriptRule, other.OpcUaReadByScriptRule)) return false;
      if (!object.Equals(OpcUaReadBySubscriptionRule, other.OpcUaReadBySubscriptionRule)) return false;
      if (!object.Equals(OpcUaReadSkipRule, other.OpcUaReadSkipRule)) return false;
      // The cases must also match; then the unknown-field sets decide, and object.Equals counts
      // two null sets as equal.
      if (ValueCase != other.ValueCase) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // The hash is 1 XOR the active rule's hash, the case number and the unknown fields' hash.
      // Equals compares the same parts, so equal messages hash alike. An empty message with no
      // unknown fields gives 1 ^ 0 = 1.
      int hash = 1;
      if (valueCase_ == ValueOneofCase.OpcUaReadRule) hash ^= OpcUaReadRule.GetHashCode();
      if (valueCase_ == ValueOneofCase.OpcUaReadAsComplexTypeRule) hash ^= OpcUaReadAsComplexTypeRule.GetHashCode();
      if (valueCase_ == ValueOneofCase.OpcUaReadByScriptRule) hash ^= OpcUaReadByScriptRule.GetHashCode();
      if (valueCase_ == ValueOneofCase.OpcUaReadBySubscriptionRule) hash ^= OpcUaReadBySubscriptionRule.GetHashCode();
      if (valueCase_ == ValueOneofCase.OpcUaReadSkipRule) hash ^= OpcUaReadSkipRule.GetHashCode();
      // Mixes in the case number, e.g. the skip rule case XORs in 5.
      hash ^= (int) valueCase_;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // The DebuggerDisplay attribute on the class also shows this JSON diagnostic string.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo through IBufferMessage, so the field
      // layout is defined there.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // At most one branch runs because valueCase_ holds one value; each writes a tag byte, then
      // the sub-message with its length prefix.
      if (valueCase_ == ValueOneofCase.OpcUaReadRule) {
        // Tag 10 is field 1 with wire type 2 (length-delimited): (1 << 3) | 2 = 10. Tags 18, 26,
        // 34 and 42 follow the same formula for fields 2 to 5.
        output.WriteRawTag(10);
        output.WriteMessage(OpcUaReadRule);
      }
      if (valueCase_ == ValueOneofCase.OpcUaReadAsComplexTypeRule) {
        output.WriteRawTag(18);
        output.WriteMessage(OpcUaReadAsComplexTypeRule);
      }
      if (valueCase_ == ValueOneofCase.OpcUaReadByScriptRule) {
        output.WriteRawTag(26);
        output.WriteMessage(OpcUaReadByScriptRule);
      }
      if (valueCase_ == ValueOneofCase.OpcUaReadBySubscriptionRule) {
        output.WriteRawTag(34);
        output.WriteMessage(OpcUaReadBySubscriptionRule);
      }
      if (valueCase_ == ValueOneofCase.OpcUaReadSkipRule) {
        output.WriteRawTag(42);
        output.WriteMessage(OpcUaReadSkipRule);
      }
      // Unknown fields are written after the known field, so tags kept from parsing are emitted
      // again.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must match what InternalWriteTo writes, branch for branch, because this size becomes the
      // length prefix when the message is nested in another.
      int size = 0;
      if (valueCase_ == ValueOneofCase.OpcUaReadRule) {
        // The 1 counts the tag byte: each tag here is below 128, so it fits in one varint byte.
        // ComputeMessageSize adds the length prefix and the rule's own bytes, e.g. a 3-byte rule
        // gives 1 + 1 + 3 = 5.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(OpcUaReadRule);
      }
      if (valueCase_ == ValueOneofCase.OpcUaReadAsComplexTypeRule) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(OpcUaReadAsComplexTypeRule);
      }
      if (valueCase_ == ValueOneofCase.OpcUaReadByScriptRule) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(OpcUaReadByScriptRule);
      }
      if (valueCase_ == ValueOneofCase.OpcUaReadBySubscriptionRule) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(OpcUaReadBySubscriptionRule);
      }
      if (valueCase_ == ValueOneofCase.OpcUaReadSkipRule) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(OpcUaReadSkipRule);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(OpcUaReadRuleOneOf other) {
      // Merging from null leaves this instance unchanged.
      if (other == null) {
        return;
      }
      // Only the source's active case is merged; when the source is None, only its unknown fields
      // are merged.
      switch (other.ValueCase) {
        case ValueOneofCase.OpcUaReadRule:
          // If this instance holds another case or none, the getter returns null. A new rule is
          // then created, and the setter switches the case, discarding the old rule.
          if (OpcUaReadRule == null) {
            OpcUaReadRule = new OpcUaReadRule();
          }
          // When the case already matched, the source's fields are merged into the existing rule
          // object in place.
          OpcUaReadRule.MergeFrom(other.OpcUaReadRule);
          break;
        case ValueOneofCase.OpcUaReadAsComplexTypeRule:
          if (OpcUaReadAsComplexTypeRule == null) {
            OpcUaReadAsComplexTypeRule = new OpcUaReadAsComplexTypeRule();
          }
          OpcUaReadAsComplexTypeRule.MergeFrom(other.OpcUaReadAsComplexTypeRule);
          break;
        case ValueOneofCase.OpcUaReadByScriptRule:
          if (OpcUaReadByScriptRule == null) {
            OpcUaReadByScriptRule = new OpcUaReadByScriptRule();
          }
          OpcUaReadByScriptRule.MergeFrom(other.OpcUaReadByScriptRule);
          break;
        case ValueOneofCase.OpcUaReadBySubscriptionRule:
          if (OpcUaReadBySubscriptionRule == null) {
            OpcUaReadBySubscriptionRule = new OpcUaReadBySubscriptionRule();
          }
          OpcUaReadBySubscriptionRule.MergeFrom(other.OpcUaReadBySubscriptionRule);
          break;
        case ValueOneofCase.OpcUaReadSkipRule:
          if (OpcUaReadSkipRule == null) {
            OpcUaReadSkipRule = new OpcUaReadSkipRule();
          }
          OpcUaReadSkipRule.MergeFrom(other.OpcUaReadSkipRule);
          break;
      }

      // The source's unknown fields are added to this instance's set.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage dispatches to InternalMergeFrom, so parsing merges into the current
      // contents rather than resetting them.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed below is stored, not dropped. That includes a known field number
            // with another wire type, e.g. tag 8 (field 1 as a varint).
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Field 1 as a length-delimited message.
          case 10: {
            OpcUaReadRule subBuilder = new OpcUaReadRule();
            // If field 1 is already active, its contents are copied into the new builder first, so
            // a field that repeats in the input merges instead of replacing. If another case was
            // active, the builder starts empty and the setter discards that case, so the last case
            // read wins.
            if (valueCase_ == ValueOneofCase.OpcUaReadRule) {
              subBuilder.MergeFrom(OpcUaReadRule);
            }
            // Reads the length-prefixed bytes into the builder. If this throws, the assignment
            // below is skipped and the stored rule is not replaced.
            input.ReadMessage(subBuilder);
            OpcUaReadRule = subBuilder;
            break;
          }
          // Tags 18, 26, 34 and 42 repeat the same merge-then-assign steps for fields 2 to 5.
          case 18: {
            OpcUaReadAsComplexTypeRule subBuilder = new OpcUaReadAsComplexTypeRule();
            if (valueCase_ == ValueOneofCase.OpcUaReadAsComplexTypeRule) {
              subBuilder.MergeFrom(OpcUaReadAsComplexTypeRule);
            }
            input.ReadMessage(subBuilder);
            OpcUaReadAsComplexTypeRule = subBuilder;
            break;
          }
          case 26: {
            OpcUaReadByScriptRule subBuilder = new OpcUaReadByScriptRule();
            if (valueCase_ == ValueOneofCase.OpcUaReadByScriptRule) {
              subBuilder.MergeFrom(OpcUaReadByScriptRule);
            }
            input.ReadMessage(subBuilder);
            OpcUaReadByScriptRule = subBuilder;
            break;
          }
          case 34: {
            OpcUaReadBySubscriptionRule subBuilder = new OpcUaReadBySubscriptionRule();
            if (valueCase_ == ValueOneofCase.OpcUaReadBySubscriptionRule) {
              subBuilder.MergeFrom(OpcUaReadBySubscriptionRule);
            }
            input.ReadMessage(subBuilder);
            OpcUaReadBySubscriptionRule = subBuilder;
            break;
          }
          case 42: {
            OpcUaReadSkipRule subBuilder = new OpcUaReadSkipRule();
            if (valueCase_ == ValueOneofCase.OpcUaReadSkipRule) {
              subBuilder.MergeFrom(OpcUaReadSkipRule);
            }
            input.ReadMessage(subBuilder);
            // Assigning through the setter records case 5, so ValueCase and the stored object stay
            // paired after parsing.
            OpcUaReadSkipRule = subBuilder;
            break;
          }
        }
      }
    }
}
#endregion
}
#endregion
