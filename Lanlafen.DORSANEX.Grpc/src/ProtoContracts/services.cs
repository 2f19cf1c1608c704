/*
 * Defines three protocol buffer message classes for a driver service: two requests that each carry
 * a driver identifier and a snapshot identifier as strings, and one response that wraps a
 * SnapshotConfigurationBaseInfoOneOf. To serialize, each class writes its fields that are set, in
 * field-number order, and then any unknown fields it has kept. To parse, it reads tags until
 * ReadTag returns zero and stores unrecognised tags in an UnknownFieldSet, so they survive a round
 * trip. The public WriteTo and MergeFrom(CodedInputStream) hand off to the library, which calls
 * back into the explicit IBufferMessage methods. Equality, hashing, sizing and merging all treat
 * an empty string or a null nested message as unset.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Lanlafen.DORSANEX.Grpc.ProtoContracts
{
    /// <summary>
    /// Request for removing a snapshot of a driver.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class DriverServiceRemoveDriverSnapshotRequest : IMessage<DriverServiceRemoveDriverSnapshotRequest>, IMessage, IEquatable<DriverServiceRemoveDriverSnapshotRequest>, IDeepCloneable<DriverServiceRemoveDriverSnapshotRequest>, IBufferMessage
    {
        /// <summary>
        /// The factory lambda gives each parse a fresh empty request, which InternalMergeFrom then
        /// fills; Parser exposes this one shared instance.
        /// </summary>
        private static readonly MessageParser<DriverServiceRemoveDriverSnapshotRequest> _parser =
            new MessageParser<DriverServiceRemoveDriverSnapshotRequest>(() => new DriverServiceRemoveDriverSnapshotRequest());

        /// <summary>
        /// These field numbers match the tags used on the wire: a tag is the field number shifted
        /// left three bits OR'd with wire type 2 (length-delimited), so field 1 becomes 10 and
        /// field 2 becomes 18.
        /// </summary>
        public const int DriverIdentifierFieldNumber = 1;
        public const int SnapshotIdentifierFieldNumber = 2;

        /// <summary>
        /// Holds fields read from input whose tags this class does not recognise; it stays null
        /// until the first such field, and every method below checks for that null or passes it
        /// through.
        /// </summary>
        private UnknownFieldSet _unknownFields;
        /// <summary>
        /// Both identifiers start as empty strings and the setters refuse null, so later code can
        /// test Length without a null check; an empty value means the field is unset and is not
        /// written.
        /// </summary>
        private string driverIdentifier_ = "";
        private string snapshotIdentifier_ = "";

        public static MessageParser<DriverServiceRemoveDriverSnapshotRequest> Parser => _parser;

        /// <summary>
        /// Looks up this message's descriptor at position 22 in ServicesReflection's descriptor
        /// list, so it depends on that list's order.
        /// </summary>
        public static MessageDescriptor Descriptor => ServicesReflection.Descriptor.MessageTypes[22];

        MessageDescriptor IMessage.Descriptor => Descriptor;

        public DriverServiceRemoveDriverSnapshotRequest()
        {
        }

        /// <summary>
        /// Copy constructor used by Clone; strings are immutable, so copying their references is
        /// enough, while the unknown fields are cloned so edits to the copy do not reach the
        /// source.
        /// </summary>
        public DriverServiceRemoveDriverSnapshotRequest(DriverServiceRemoveDriverSnapshotRequest other) : this()
        {
            driverIdentifier_ = other.driverIdentifier_;
            snapshotIdentifier_ = other.snapshotIdentifier_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        /// <summary>
        /// Driver identifier.
        /// </summary>
        public string DriverIdentifier
        {
            get => driverIdentifier_;
            // ProtoPreconditions.CheckNotNull throws ArgumentNullException for null, which keeps
            // the field non-null; assign "" to clear the field instead.
            set => driverIdentifier_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        /// <summary>
        /// Snapshot identifier.
        /// </summary>
        public string SnapshotIdentifier
        {
            get => snapshotIdentifier_;
            set => snapshotIdentifier_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        public DriverServiceRemoveDriverSnapshotRequest Clone() => new DriverServiceRemoveDriverSnapshotRequest(this);

        public override bool Equals(object other) => Equals(other as DriverServiceRemoveDriverSnapshotRequest);

        /// <summary>
        /// Unknown fields count toward equality, so two requests with the same identifiers but
        /// different kept unknown fields are not equal.
        /// </summary>
        public bool Equals(DriverServiceRemoveDriverSnapshotRequest other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            return DriverIdentifier == other.DriverIdentifier
                && SnapshotIdentifier == other.SnapshotIdentifier
                && Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Starts at 1 and XORs in only nonempty values, which matches Equals: empty strings
        /// contribute nothing here, just as they are treated as unset elsewhere.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = 1;
            if (DriverIdentifier.Length != 0)
            {
                hash ^= DriverIdentifier.GetHashCode();
            }
            if (SnapshotIdentifier.Length != 0)
            {
                hash ^= SnapshotIdentifier.GetHashCode();
            }
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        public override string ToString() => JsonFormatter.ToDiagnosticString(this);

        public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

        /// <summary>
        /// Writes field 1 before field 2 and the unknown fields last; every branch here needs a
        /// matching branch in CalculateSize, or the length prefixes that callers compute will be
        /// wrong.
        /// </summary>
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (DriverIdentifier.Length != 0)
            {
                // Raw tag 10 is field 1 with wire type 2; WriteString then writes the byte length
                // as a varint, followed by the UTF-8 bytes.
                output.WriteRawTag(10);
                output.WriteString(DriverIdentifier);
            }
            if (SnapshotIdentifier.Length != 0)
            {
                output.WriteRawTag(18);
                output.WriteString(SnapshotIdentifier);
            }
            _unknownFields?.WriteTo(ref output);
        }

        /// <summary>
        /// Worked example: DriverIdentifier "abc" with an empty SnapshotIdentifier gives 1 tag byte
        /// plus 1 length byte plus 3 data bytes, so the size is 5; the empty field adds nothing
        /// because InternalWriteTo skips it too.
        /// </summary>
        public int CalculateSize()
        {
            var size = 0;
            if (DriverIdentifier.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(DriverIdentifier);
            }
            if (SnapshotIdentifier.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(SnapshotIdentifier);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        /// <summary>
        /// A nonempty value in other overwrites this one, but an empty value counts as unset and
        /// leaves the current value alone; merging {"", "s2"} into {"d1", "s1"} gives {"d1", "s2"}.
        /// A null other does nothing.
        /// </summary>
        public void MergeFrom(DriverServiceRemoveDriverSnapshotRequest other)
        {
            if (other == null)
            {
                return;
            }
            if (other.DriverIdentifier.Length != 0)
            {
                DriverIdentifier = other.DriverIdentifier;
            }
            if (other.SnapshotIdentifier.Length != 0)
            {
                SnapshotIdentifier = other.SnapshotIdentifier;
            }
            // Unknown fields from other are added to this message's set, and a set is created if
            // this side has none.
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// ReadRawMessage drives the parse and calls back into InternalMergeFrom below, so parsing
        /// merges into the existing values instead of resetting them first.
        /// </summary>
        public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 when the input runs out, which ends the loop; if a field appears
            // more than once, the last string read wins.
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        DriverIdentifier = input.ReadString();
                        break;
                    case 18:
                        SnapshotIdentifier = input.ReadString();
                        break;
                    default:
                        // Any other tag, including a known field number sent with a different wire
                        // type, is kept as an unknown field so that InternalWriteTo writes it back
                        // out.
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Request for getting the configuration of a snapshot of a driver.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class DriverServiceGetDriverSnapshotConfigurationRequest : IMessage<DriverServiceGetDriverSnapshotConfigurationRequest>, IMessage, IEquatable<DriverServiceGetDriverSnapshotConfigurationRequest>, IDeepCloneable<DriverServiceGetDriverSnapshotConfigurationRequest>, IBufferMessage
    {
        /// <summary>
        /// Uses the same two string fields under the same field numbers and tags as the removal
        /// request, so the same bytes parse the same way into either type; only the descriptor
        /// differs.
        /// </summary>
        private static readonly MessageParser<DriverServiceGetDriverSnapshotConfigurationRequest> _parser =
            new MessageParser<DriverServiceGetDriverSnapshotConfigurationRequest>(() => new DriverServiceGetDriverSnapshotConfigurationRequest());

        public const int DriverIdentifierFieldNumber = 1;
        public const int SnapshotIdentifierFieldNumber = 2;

        private UnknownFieldSet _unknownFields;
        private string driverIdentifier_ = "";
        private string snapshotIdentifier_ = "";

        public static MessageParser<DriverServiceGetDriverSnapshotConfigurationRequest> Parser => _parser;

        /// <summary>
        /// Position 23 in ServicesReflection's descriptor list, one after the removal request.
        /// </summary>
        public static MessageDescriptor Descriptor => ServicesReflection.Descriptor.MessageTypes[23];

        MessageDescriptor IMessage.Descriptor => Descriptor;

        public DriverServiceGetDriverSnapshotConfigurationRequest()
        {
        }

        public DriverServiceGetDriverSnapshotConfigurationRequest(DriverServiceGetDriverSnapshotConfigurationRequest other) : this()
        {
            driverIdentifier_ = other.driverIdentifier_;
            snapshotIdentifier_ = other.snapshotIdentifier_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        /// <summary>
        /// Driver identifier.
        /// </summary>
        public string DriverIdentifier
        {
            get => driverIdentifier_;
            // Null is rejected here as well, so Equals, GetHashCode and the size and write code
            // can read Length directly.
            set => driverIdentifier_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        /// <summary>
        /// Snapshot identifier.
        /// </summary>
        public string SnapshotIdentifier
        {
            get => snapshotIdentifier_;
            set => snapshotIdentifier_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        public DriverServiceGetDriverSnapshotConfigurationRequest Clone() => new DriverServiceGetDriverSnapshotConfigurationRequest(this);

        public override bool Equals(object other) => Equals(other as DriverServiceGetDriverSnapshotConfigurationRequest);

        /// <summary>
        /// The identifiers compare with ordinal string equality (==), so a difference in case alone
        /// makes two requests unequal.
        /// </summary>
        public bool Equals(DriverServiceGetDriverSnapshotConfigurationRequest other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            return DriverIdentifier == other.DriverIdentifier
                && SnapshotIdentifier == other.SnapshotIdentifier
                && Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode()
        {
            var hash = 1;
            if (DriverIdentifier.Length != 0)
            {
                hash ^= DriverIdentifier.GetHashCode();
            }
            if (SnapshotIdentifier.Length != 0)
            {
                hash ^= SnapshotIdentifier.GetHashCode();
            }
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        public override string ToString() => JsonFormatter.ToDiagnosticString(this);

        public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

        /// <summary>
        /// Same encoding as the removal request: tag 10 then field 1, and tag 18 then field 2, each
        /// only when nonempty, followed by the unknown fields.
        /// </summary>
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (DriverIdentifier.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(DriverIdentifier);
            }
            if (SnapshotIdentifier.Length != 0)
            {
                output.WriteRawTag(18);
                output.WriteString(SnapshotIdentifier);
            }
            _unknownFields?.WriteTo(ref output);
        }

        public int CalculateSize()
        {
            var size = 0;
            if (DriverIdentifier.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(DriverIdentifier);
            }
            if (SnapshotIdentifier.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(SnapshotIdentifier);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        /// <summary>
        /// An empty identifier in other never clears a value already set here; to clear one, assign
        /// "" directly.
        /// </summary>
        public void MergeFrom(DriverServiceGetDriverSnapshotConfigurationRequest other)
        {
            if (other == null)
            {
                return;
            }
            if (other.DriverIdentifier.Length != 0)
            {
                DriverIdentifier = other.DriverIdentifier;
            }
            if (other.SnapshotIdentifier.Length != 0)
            {
                SnapshotIdentifier = other.SnapshotIdentifier;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

        /// <summary>
        /// Tags 10 and 18 are the only ones recognised; every other tag goes to the unknown field
        /// set.
        /// </summary>
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        DriverIdentifier = input.ReadString();
                        break;
                    case 18:
                        SnapshotIdentifier = input.ReadString();
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Response with the configuration of a snapshot of a driver.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class DriverServiceGetDriverSnapshotConfigurationResponse : IMessage<DriverServiceGetDriverSnapshotConfigurationResponse>, IMessage, IEquatable<DriverServiceGetDriverSnapshotConfigurationResponse>, IDeepCloneable<DriverServiceGetDriverSnapshotConfigurationResponse>, IBufferMessage
    {
        private static readonly MessageParser<DriverServiceGetDriverSnapshotConfigurationResponse> _parser =
            new MessageParser<DriverServiceGetDriverSnapshotConfigurationResponse>(() => new DriverServiceGetDriverSnapshotConfigurationResponse());

        /// <summary>
        /// Field 1 carries an embedded message, which is also wire type 2, so its tag is again 10.
        /// </summary>
        public const int ResultFieldNumber = 1;

        private UnknownFieldSet _unknownFields;
        /// <summary>
        /// Null means the result is absent; unlike the string fields there is no empty default, so
        /// each method checks result_ for null.
        /// </summary>
        private SnapshotConfigurationBaseInfoOneOf result_;

        public static MessageParser<DriverServiceGetDriverSnapshotConfigurationResponse> Parser => _parser;

        /// <summary>
        /// Position 24 in ServicesReflection's descriptor list.
        /// </summary>
        public static MessageDescriptor Descriptor => ServicesReflection.Descriptor.MessageTypes[24];

        MessageDescriptor IMessage.Descriptor => Descriptor;

        public DriverServiceGetDriverSnapshotConfigurationResponse()
        {
        }

        public DriverServiceGetDriverSnapshotConfigurationResponse(DriverServiceGetDriverSnapshotConfigurationResponse other) : this()
        {
            // Clone on the result makes a deep copy, so changing the cloned response's Result does
            // not affect the original; a null result stays null.
            result_ = other.result_?.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        /// <summary>
        /// The snapshot configuration.
        /// </summary>
        public SnapshotConfigurationBaseInfoOneOf Result
        {
            get => result_;
            // There is no null check here: assigning null removes the result, which is then
            // skipped by sizing, writing and hashing.
            set => result_ = value;
        }

        public DriverServiceGetDriverSnapshotConfigurationResponse Clone() => new DriverServiceGetDriverSnapshotConfigurationResponse(this);

        public override bool Equals(object other) => Equals(other as DriverServiceGetDriverSnapshotConfigurationResponse);

        public bool Equals(DriverServiceGetDriverSnapshotConfigurationResponse other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // The results compare by content through the nested message's own Equals, and two null
            // results count as equal.
            return Equals(Result, other.Result)
                && Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode()
        {
            var hash = 1;
            if (result_ != null)
            {
                hash ^= Result.GetHashCode();
            }
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        public override string ToString() => JsonFormatter.ToDiagnosticString(this);

        public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

        /// <summary>
        /// WriteMessage writes the nested message's size as a varint and then its bytes, which is
        /// why CalculateSize below uses ComputeMessageSize.
        /// </summary>
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (result_ != null)
            {
                output.WriteRawTag(10);
                output.WriteMessage(Result);
            }
            _unknownFields?.WriteTo(ref output);
        }

        public int CalculateSize()
        {
            var size = 0;
            if (result_ != null)
            {
                // Example: if the nested result reports 20 bytes, ComputeMessageSize returns 1
                // length byte plus 20, and the tag byte brings the total to 22.
                size += 1 + CodedOutputStream.ComputeMessageSize(Result);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        /// <summary>
        /// Nested messages merge field by field instead of being replaced: an empty result is
        /// created when needed and other's result is merged into it, so fields set only on this
        /// side survive.
        /// </summary>
        public void MergeFrom(DriverServiceGetDriverSnapshotConfigurationResponse other)
        {
            if (other == null)
            {
                return;
            }
            if (other.result_ != null)
            {
                if (result_ == null)
                {
                    Result = new SnapshotConfigurationBaseInfoOneOf();
                }
                Result.MergeFrom(other.Result);
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                // A repeated tag 10 merges into the result already read instead of replacing it,
                // the same rule MergeFrom follows; ReadMessage reads the length prefix and limits
                // parsing to that many bytes.
                if (tag == 10)
                {
                    if (result_ == null)
                    {
                        Result = new SnapshotConfigurationBaseInfoOneOf();
                    }
                    input.ReadMessage(Result);
                }
                else
                {
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                }
            }
        }
    }
}
