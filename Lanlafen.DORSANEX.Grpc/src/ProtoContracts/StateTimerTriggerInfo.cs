/*
 * Carries a timer-based trigger for state retrieval as two optional nested messages, a
 * StateTriggerInfo under Base and a Duration period, and converts them to and from protobuf binary
 * form. Both fields are tracked by presence: null means absent, and a present but empty message is
 * still written, compared and hashed. Parsing enters through Parser or MergeFrom(CodedInputStream)
 * and reaches InternalMergeFrom. Writing enters through WriteTo and reaches InternalWriteTo, whose
 * output CalculateSize must match byte for byte, and unrecognised fields are kept and written back
 * unchanged.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using Column = global::Google.Protobuf.Reflection.FieldDescriptorProto.Types.Type;
using System.Diagnostics;

#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

namespace Lanlafen.DORSANEX.Grpc.ProtoContracts
{
    /// <summary>
    ///  Информация о таймере получения состояния
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class StateTimerTriggerInfo : pb::IMessage<StateTimerTriggerInfo>
        , pb::IBufferMessage
    {
        /// <summary>
        /// Shared, stateless parser whose factory supplies a blank instance for each parse to fill.
        /// </summary>
        private static readonly pb::MessageParser<StateTimerTriggerInfo> _parser = new pb::MessageParser<StateTimerTriggerInfo>(() => new StateTimerTriggerInfo());
        /// <summary>
        /// Holds unrecognised fields. It stays null until one is read and takes part in equality,
        /// hashing, sizing and writing.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<StateTimerTriggerInfo> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
            // Looks the descriptor up by its fixed position in the contracts file's message list,
            // so this index has to stay in step with the message's place in that file.
            get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[204]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public StateTimerTriggerInfo() {
      }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public StateTimerTriggerInfo(StateTimerTriggerInfo other) : this() {
        // Both nested messages are copied through their own Clone methods rather than shared, and
        // a null field stays null.
        base_ = other.base_ != null ? other.base_.Clone() : null;
        period_ = other.period_ != null ? other.period_.Clone() : null;
        // Unknown fields are cloned, so the copy writes them out as well.
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public StateTimerTriggerInfo Clone() {
        return new StateTimerTriggerInfo(this);
      }

        /// <summary>Field number for the "base" field.</summary>
        public const int BaseFieldNumber = 1;
        /// <summary>
        /// Nested trigger data held by reference. Null means the field is absent on the wire.
        /// </summary>
        private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateTriggerInfo base_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateTriggerInfo Base {
          get { return base_; }
          set {
            // Assigned as is, so the caller's instance becomes shared with this message.
            base_ = value;
          }
        }

        /// <summary>Field number for the "period" field.</summary>
        public const int PeriodFieldNumber = 2;
        /// <summary>
        /// Null means no period was set. A present zero Duration is kept and serialized.
        /// </summary>
        private global::Google.Protobuf.WellKnownTypes.Duration period_;
        /// <summary>
        ///  Период срабатывания таймера
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Google.Protobuf.WellKnownTypes.Duration Period {
          get { return period_; }
          set {
            period_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          // An argument of another type casts to null and is reported as unequal.
          return Equals(other as StateTimerTriggerInfo);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(StateTimerTriggerInfo other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // object.Equals accepts null on either side and otherwise defers to the nested type's
          // own Equals, so an absent field never matches a present but empty one.
          if (!object.Equals(Base, other.Base)) return false;
          if (!object.Equals(Period, other.Period)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          // Starts at 1 and XORs in only the fields that are present, so an empty message hashes
          // to 1.
          int hash = 1;
          if (base_ != null) hash ^= Base.GetHashCode();
          if (period_ != null) hash ^= Period.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          // Diagnostic JSON form, also used by the class's DebuggerDisplay attribute.
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          // Delegates to the buffer-based writer, which ends up in InternalWriteTo.
          output.WriteRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Tag 10 is field 1 and tag 18 is field 2, both length-delimited (field number shifted
          // left three bits, plus 2). Each nested message is written as a length prefix followed
          // by its body.
          if (base_ != null) {
            output.WriteRawTag(10);
            output.WriteMessage(Base);
          }
          if (period_ != null) {
            output.WriteRawTag(18);
            output.WriteMessage(Period);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          // Mirrors InternalWriteTo: one tag byte per present field plus the nested size with its
          // length prefix. Example: a Period of 5 seconds has a 2-byte body (tag 8, value 5), so
          // this field adds 1 + 1 + 2 = 4 bytes.
          int size = 0;
          if (base_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Base);
          }
          if (period_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Period);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(StateTimerTriggerInfo other) {
          // A null source leaves this message unchanged.
          if (other == null) {
            return;
          }
          // A present source field is merged into this message's own instance, which is created
          // first when absent. The source object is not adopted.
          if (other.base_ != null) {
            if (base_ == null) {
              Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateTriggerInfo();
            }
            Base.MergeFrom(other.Base);
          }
          if (other.period_ != null) {
            if (period_ == null) {
              Period = new global::Google.Protobuf.WellKnownTypes.Duration();
            }
            Period.MergeFrom(other.Period);
          }
          // Unknown fields from both sides are combined.
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          // Entry point for stream parsing; ReadRawMessage routes to InternalMergeFrom.
          input.ReadRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          // Reads tags until ReadTag returns 0 at the end of the message or input, merging into
          // the existing state.
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
            default:
              // Tags other than 10 and 18 are stored as unknown fields instead of causing a
              // failure.
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            case 10: {
              // Created on first sight. A repeated occurrence merges into the same instance, so
              // its fields combine rather than the later one replacing the whole message.
              if (base_ == null) {
                Base = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.StateTriggerInfo();
              }
              input.ReadMessage(Base);
              break;
            }
            case 18: {
              if (period_ == null) {
                Period = new global::Google.Protobuf.WellKnownTypes.Duration();
              }
              input.ReadMessage(Period);
              break;
            }
          }
          }
        }

    }
}
#endregion Designer generated code
