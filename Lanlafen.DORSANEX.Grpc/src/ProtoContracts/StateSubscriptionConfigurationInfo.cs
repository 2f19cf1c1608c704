/*
 * Holds the settings for one state subscription (three text identifiers, a UDP port and three
 * optional Duration periods) and converts them to and from the protobuf binary wire format.
 * Reading enters through Parser or MergeFrom(CodedInputStream), which pass control to
 * InternalMergeFrom to decode tags. Writing enters through WriteTo, which passes control to
 * InternalWriteTo, and CalculateSize must predict exactly the bytes that InternalWriteTo emits.
 * Scalar fields follow proto3 rules: an empty string or a zero port counts as unset and is never
 * written. Each Duration is tracked by presence, so null and an empty Duration are different
 * values, and fields with unrecognised tags are kept in _unknownFields so they survive a
 * read-write round trip.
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
    ///  Информация о конфигурации получения состояния
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class StateSubscriptionConfigurationInfo : pb::IMessage<StateSubscriptionConfigurationInfo>
        , pb::IBufferMessage
    {
        /// <summary>
        /// Shared, stateless parser whose factory yields a blank instance that parsing then fills
        /// through InternalMergeFrom, so each parse returns a new object.
        /// </summary>
        private static readonly pb::MessageParser<StateSubscriptionConfigurationInfo> _parser = new pb::MessageParser<StateSubscriptionConfigurationInfo>(() => new StateSubscriptionConfigurationInfo());
        /// <summary>
        /// Collects fields whose tags this type does not recognise. It stays null until one is
        /// read, and is then compared, hashed, sized and written along with the known fields.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<StateSubscriptionConfigurationInfo> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
            // Resolves the reflection descriptor by its fixed position in the contracts file's
            // message list, so this index must stay in step with where the message is declared in
            // that file.
            get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[203]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            // Explicit interface implementation, so callers holding only an IMessage get the same
            // static descriptor.
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public StateSubscriptionConfigurationInfo() {
      }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public StateSubscriptionConfigurationInfo(StateSubscriptionConfigurationInfo other) : this() {
        // Strings are immutable, so sharing the reference is enough, and the port is copied by
        // value.
        subscriptionIdentifier_ = other.subscriptionIdentifier_;
        udpPort_ = other.udpPort_;
        driverIdentifier_ = other.driverIdentifier_;
        driverStateIdentifier_ = other.driverStateIdentifier_;
        // Each Duration is cloned rather than shared, so later edits to the copy's periods cannot
        // reach the source, and a null period stays null, keeping the field absent.
        minRefreshPeriod_ = other.minRefreshPeriod_ != null ? other.minRefreshPeriod_.Clone() : null;
        maxRefreshPeriod_ = other.maxRefreshPeriod_ != null ? other.maxRefreshPeriod_.Clone() : null;
        expirationPeriod_ = other.expirationPeriod_ != null ? other.expirationPeriod_.Clone() : null;
        // Unknown fields are cloned too, so the copy re-emits them when it is serialized.
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public StateSubscriptionConfigurationInfo Clone() {
        return new StateSubscriptionConfigurationInfo(this);
      }

        /// <summary>Field number for the "subscription_identifier" field.</summary>
        public const int SubscriptionIdentifierFieldNumber = 1;
        private string subscriptionIdentifier_ = "";
        /// <summary>
        ///  Идентификатор подписки
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string SubscriptionIdentifier {
          get { return subscriptionIdentifier_; }
          set {
            // Null is rejected with ArgumentNullException. The empty string is the unset value, so
            // assign an empty string, not null, to clear the field.
            subscriptionIdentifier_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "udp_port" field.</summary>
        public const int UdpPortFieldNumber = 2;
        /// <summary>
        /// Zero means unset: it is not written, not hashed, and MergeFrom never copies it over an
        /// existing port.
        /// </summary>
        private int udpPort_;
        /// <summary>
        ///  Порт предачи результатов
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int UdpPort {
          get { return udpPort_; }
          set {
            // No range check is done and any int is stored. A negative value would be encoded as a
            // ten-byte varint, because int32 values are sign-extended on the wire.
            udpPort_ = value;
          }
        }

        /// <summary>Field number for the "driver_identifier" field.</summary>
        public const int DriverIdentifierFieldNumber = 3;
        private string driverIdentifier_ = "";
        /// <summary>
        ///  Идентификатор драйвера
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string DriverIdentifier {
          get { return driverIdentifier_; }
          set {
            // Same null rule as SubscriptionIdentifier: null throws, and an empty string is the
            // unset value.
            driverIdentifier_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "driver_state_identifier" field.</summary>
        public const int DriverStateIdentifierFieldNumber = 4;
        private string driverStateIdentifier_ = "";
        /// <summary>
        ///  Идентификатор состояния драйвера
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string DriverStateIdentifier {
          get { return driverStateIdentifier_; }
          set {
            driverStateIdentifier_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "min_refresh_period" field.</summary>
        public const int MinRefreshPeriodFieldNumber = 5;
        /// <summary>
        /// Null means the period is absent. Unlike the scalar fields, a present Duration of zero
        /// length is still written, compared and hashed.
        /// </summary>
        private global::Google.Protobuf.WellKnownTypes.Duration minRefreshPeriod_;
        /// <summary>
        ///  Минимальное время обновления
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Google.Protobuf.WellKnownTypes.Duration MinRefreshPeriod {
          get { return minRefreshPeriod_; }
          set {
            // Stores the reference as given, without cloning, so the caller and this message share
            // the same Duration instance.
            minRefreshPeriod_ = value;
          }
        }

        /// <summary>Field number for the "max_refresh_period" field.</summary>
        public const int MaxRefreshPeriodFieldNumber = 6;
        private global::Google.Protobuf.WellKnownTypes.Duration maxRefreshPeriod_;
        /// <summary>
        ///  Максимальное время обновления
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Google.Protobuf.WellKnownTypes.Duration MaxRefreshPeriod {
          get { return maxRefreshPeriod_; }
          set {
            // Same sharing rule as MinRefreshPeriod: the assigned instance is kept as is.
            maxRefreshPeriod_ = value;
          }
        }

        /// <summary>Field number for the "expiration_period" field.</summary>
        public const int ExpirationPeriodFieldNumber = 7;
        private global::Google.Protobuf.WellKnownTypes.Duration expirationPeriod_;
        /// <summary>
        ///  Время истечения подписки
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Google.Protobuf.WellKnownTypes.Duration ExpirationPeriod {
          get { return expirationPeriod_; }
          set {
            // Same sharing rule as MinRefreshPeriod: the assigned instance is kept as is.
            expirationPeriod_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          // An argument of any other type makes the cast yield null, which the typed overload
          // reports as unequal.
          return Equals(other as StateSubscriptionConfigurationInfo);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(StateSubscriptionConfigurationInfo other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Fields are checked in declaration order and the method returns at the first mismatch.
          // Strings are compared ordinally by the string equality operator.
          if (SubscriptionIdentifier != other.SubscriptionIdentifier) return false;
          if (UdpPort != other.UdpPort) return false;
          if (DriverIdentifier != other.DriverIdentifier) return false;
          if (DriverStateIdentifier != other.DriverStateIdentifier) return false;
          // object.Equals accepts null on either side, so two absent periods match, but an absent
          // period never matches a present one, even one that holds zero.
          if (!object.Equals(MinRefreshPeriod, other.MinRefreshPeriod)) return false;
          if (!object.Equals(MaxRefreshPeriod, other.MaxRefreshPeriod)) return false;
          if (!object.Equals(ExpirationPeriod, other.ExpirationPeriod)) return false;
          // Unknown fields also count, so two messages that differ only in unrecognised data are
          // unequal.
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          // Starts from 1 and XORs in each non-default field, so an empty message hashes to 1.
          // Skipping default values keeps equal messages at equal hashes.
          int hash = 1;
          if (SubscriptionIdentifier.Length != 0) hash ^= SubscriptionIdentifier.GetHashCode();
          if (UdpPort != 0) hash ^= UdpPort.GetHashCode();
          if (DriverIdentifier.Length != 0) hash ^= DriverIdentifier.GetHashCode();
          if (DriverStateIdentifier.Length != 0) hash ^= DriverStateIdentifier.GetHashCode();
          // Presence is checked on the backing field, in line with Equals treating an absent
          // Duration differently from an empty one.
          if (minRefreshPeriod_ != null) hash ^= MinRefreshPeriod.GetHashCode();
          if (maxRefreshPeriod_ != null) hash ^= MaxRefreshPeriod.GetHashCode();
          if (expirationPeriod_ != null) hash ^= ExpirationPeriod.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          // Produces the diagnostic JSON form, which the DebuggerDisplay attribute on the class
          // also shows.
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          // Delegates to the buffer-based writer, which calls InternalWriteTo below.
          output.WriteRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Fields are written in field-number order and only when not at their default. Each raw
          // tag is the field number shifted left three bits plus the wire type: 10 is field 1 with
          // type 2 (length-delimited), and 16 is field 2 with type 0 (varint).
          if (SubscriptionIdentifier.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(SubscriptionIdentifier);
          }
          if (UdpPort != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(UdpPort);
          }
          if (DriverIdentifier.Length != 0) {
            output.WriteRawTag(26);
            output.WriteString(DriverIdentifier);
          }
          if (DriverStateIdentifier.Length != 0) {
            output.WriteRawTag(34);
            output.WriteString(DriverStateIdentifier);
          }
          // A present Duration is written as a nested length-prefixed message (tag 42 is field 5,
          // type 2), even when it holds zero seconds and zero nanos.
          if (minRefreshPeriod_ != null) {
            output.WriteRawTag(42);
            output.WriteMessage(MinRefreshPeriod);
          }
          if (maxRefreshPeriod_ != null) {
            output.WriteRawTag(50);
            output.WriteMessage(MaxRefreshPeriod);
          }
          if (expirationPeriod_ != null) {
            output.WriteRawTag(58);
            output.WriteMessage(ExpirationPeriod);
          }
          // Unknown fields go last, reproducing what was read but not recognised.
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          // Must mirror InternalWriteTo condition for condition, because the writer relies on this
          // total for length prefixes. Each tag costs one byte, since every field number here is
          // below 16.
          int size = 0;
          if (SubscriptionIdentifier.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(SubscriptionIdentifier);
          }
          if (UdpPort != 0) {
            // Example: port 8080 is a two-byte varint (it is at least 128 and below 16384), so
            // this adds 1 + 2 = 3 bytes.
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(UdpPort);
          }
          if (DriverIdentifier.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(DriverIdentifier);
          }
          if (DriverStateIdentifier.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(DriverStateIdentifier);
          }
          if (minRefreshPeriod_ != null) {
            // ComputeMessageSize counts the nested message's length prefix plus its body.
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(MinRefreshPeriod);
          }
          if (maxRefreshPeriod_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(MaxRefreshPeriod);
          }
          if (expirationPeriod_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(ExpirationPeriod);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(StateSubscriptionConfigurationInfo other) {
          // A null source leaves this message unchanged.
          if (other == null) {
            return;
          }
          // Only non-default scalars overwrite, so merging can never reset a string to empty or
          // the port to zero. Use the setters for that.
          if (other.SubscriptionIdentifier.Length != 0) {
            SubscriptionIdentifier = other.SubscriptionIdentifier;
          }
          if (other.UdpPort != 0) {
            UdpPort = other.UdpPort;
          }
          if (other.DriverIdentifier.Length != 0) {
            DriverIdentifier = other.DriverIdentifier;
          }
          if (other.DriverStateIdentifier.Length != 0) {
            DriverStateIdentifier = other.DriverStateIdentifier;
          }
          // A present source period is merged into this message's own period, which is created
          // first if absent. The source instance is not adopted, so the two messages stay
          // independent, and Duration's own merge rules apply to its seconds and nanos.
          if (other.minRefreshPeriod_ != null) {
            if (minRefreshPeriod_ == null) {
              MinRefreshPeriod = new global::Google.Protobuf.WellKnownTypes.Duration();
            }
            MinRefreshPeriod.MergeFrom(other.MinRefreshPeriod);
          }
          if (other.maxRefreshPeriod_ != null) {
            if (maxRefreshPeriod_ == null) {
              MaxRefreshPeriod = new global::Google.Protobuf.WellKnownTypes.Duration();
            }
            MaxRefreshPeriod.MergeFrom(other.MaxRefreshPeriod);
          }
          if (other.expirationPeriod_ != null) {
            if (expirationPeriod_ == null) {
              ExpirationPeriod = new global::Google.Protobuf.WellKnownTypes.Duration();
            }
            ExpirationPeriod.MergeFrom(other.ExpirationPeriod);
          }
          // Unknown fields from both messages are combined, and the result may still be null if
          // neither has any.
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
          // ReadTag returns 0 at the end of the current message or input, which ends the loop.
          // Decoding merges into the existing state and does not clear it first.
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
            default:
              // Any unrecognised tag is stored instead of failing, including a known field number
              // that arrives with a different wire type, such as tag 8 for field 1.
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            case 10: {
              // If a string or the port occurs more than once, the later value replaces the
              // earlier one.
              SubscriptionIdentifier = input.ReadString();
              break;
            }
            case 16: {
              UdpPort = input.ReadInt32();
              break;
            }
            case 26: {
              DriverIdentifier = input.ReadString();
              break;
            }
            case 34: {
              DriverStateIdentifier = input.ReadString();
              break;
            }
            // A nested period is created the first time it is seen. A second occurrence merges
            // into the same instance rather than replacing it.
            case 42: {
              if (minRefreshPeriod_ == null) {
                MinRefreshPeriod = new global::Google.Protobuf.WellKnownTypes.Duration();
              }
              input.ReadMessage(MinRefreshPeriod);
              break;
            }
            case 50: {
              if (maxRefreshPeriod_ == null) {
                MaxRefreshPeriod = new global::Google.Protobuf.WellKnownTypes.Duration();
              }
              input.ReadMessage(MaxRefreshPeriod);
              break;
            }
            case 58: {
              if (expirationPeriod_ == null) {
                ExpirationPeriod = new global::Google.Protobuf.WellKnownTypes.Duration();
              }
              input.ReadMessage(ExpirationPeriod);
              break;
            }
          }
          }
        }

    }
}
#endregion Designer generated code
