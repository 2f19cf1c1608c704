/*
 * Defines four protobuf messages for driver-service calls. Two requests carry a driver identifier
 * plus an embedded payload message, one response wraps a single result message, and one request
 * holds only the identifier. Each class serializes through the Google.Protobuf buffer path:
 * WriteTo hands the message to the output stream, which calls back into InternalWriteTo, and
 * MergeFrom(CodedInputStream) likewise calls back into InternalMergeFrom. CalculateSize must agree
 * byte for byte with what InternalWriteTo emits. Fields at their default (empty string or null
 * message) are skipped on the wire. Tags the class does not recognise are kept in an unknown-field
 * set and written back after the known fields.
 */
namespace Lanlafen.DORSANEX.Grpc.ProtoContracts;

using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

/// <summary>
/// Request message pairing a driver identifier (field 1) with an embedded UploadProgramRequestInfo
/// (field 2); the debugger shows it as its JSON diagnostic text without quotes.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class DriverServiceUploadProgramRequest : IMessage<DriverServiceUploadProgramRequest>, IMessage, IEquatable<DriverServiceUploadProgramRequest>, IDeepCloneable<DriverServiceUploadProgramRequest>, IBufferMessage
{
    /// <summary>
    /// Each field number combines with the length-delimited wire type into the tags used below: (1
    /// &lt;&lt; 3) | 2 = 10 for the identifier and (2 &lt;&lt; 3) | 2 = 18 for the embedded
    /// message.
    /// </summary>
    public const int DriverIdentifierFieldNumber = 1;
    public const int RequestFieldNumber = 2;

    /// <summary>
    /// Shared parser whose factory builds an empty instance; parsing then fills that instance
    /// through InternalMergeFrom.
    /// </summary>
    private static readonly MessageParser<DriverServiceUploadProgramRequest> _parser = new(() => new DriverServiceUploadProgramRequest());

    /// <summary>
    /// Collects fields read from input whose tag matched no case in InternalMergeFrom; stays null
    /// until the first such field arrives.
    /// </summary>
    private UnknownFieldSet _unknownFields;
    /// <summary>
    /// Starts as an empty string rather than null, so the Length checks below need no null test;
    /// the setter keeps it non-null.
    /// </summary>
    private string driverIdentifier_ = "";
    /// <summary>
    /// Null means field 2 is absent, so it is neither written nor counted in the size.
    /// </summary>
    private UploadProgramRequestInfo request_;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DriverServiceUploadProgramRequest()
    {
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DriverServiceUploadProgramRequest(DriverServiceUploadProgramRequest other) : this()
    {
        // The string is shared, which is harmless because strings are immutable; the embedded
        // message and unknown fields are cloned, so the copy does not alias the original's mutable
        // parts.
        driverIdentifier_ = other.driverIdentifier_;
        request_ = other.request_?.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageParser<DriverServiceUploadProgramRequest> Parser => _parser;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => ServicesReflection.Descriptor.MessageTypes[41];

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public string DriverIdentifier
    {
        get => driverIdentifier_;
        // Assigning null throws instead of storing it; assign an empty string to clear the field.
        set => driverIdentifier_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public UploadProgramRequestInfo Request
    {
        get => request_;
        // Accepts null, which clears field 2; the instance is stored as given, so it stays shared
        // with the caller.
        set => request_ = value;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DriverServiceUploadProgramRequest Clone() => new DriverServiceUploadProgramRequest(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as DriverServiceUploadProgramRequest);

    /// <summary>
    /// Compares field by field, including unknown fields, so two messages with the same known
    /// fields but different unrecognised data are unequal; the embedded message is compared through
    /// its own Equals.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool Equals(DriverServiceUploadProgramRequest other)
    {
        if (other == null)
            return false;
        if (ReferenceEquals(other, this))
            return true;
        if (DriverIdentifier != other.DriverIdentifier)
            return false;
        if (!object.Equals(Request, other.Request))
            return false;
        return object.Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        // Starts at 1 and XORs in only the fields that are set, so a message with every field at
        // its default and no unknown fields hashes to 1.
        var hash = 1;
        if (DriverIdentifier.Length != 0)
            hash ^= DriverIdentifier.GetHashCode();
        if (request_ != null)
            hash ^= Request.GetHashCode();
        if (_unknownFields != null)
            hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    /// <summary>
    /// Writes set fields in field-number order, each as a one-byte tag followed by a length prefix
    /// and payload, then appends the unknown fields; an empty identifier and a null message produce
    /// no bytes.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (DriverIdentifier.Length != 0)
        {
            output.WriteRawTag(10);
            output.WriteString(DriverIdentifier);
        }
        if (request_ != null)
        {
            output.WriteRawTag(18);
            output.WriteMessage(Request);
        }
        _unknownFields?.WriteTo(ref output);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        // Mirrors InternalWriteTo: each known field costs one tag byte plus its length-prefixed
        // payload, so an identifier of "abc" adds 1 + (1 length byte + 3 characters) = 5 bytes.
        var size = 0;
        if (DriverIdentifier.Length != 0)
            size += 1 + CodedOutputStream.ComputeStringSize(DriverIdentifier);
        if (request_ != null)
            size += 1 + CodedOutputStream.ComputeMessageSize(Request);
        if (_unknownFields != null)
            size += _unknownFields.CalculateSize();
        return size;
    }

    /// <summary>
    /// Merges rather than replaces. A non-empty identifier in other overwrites this one, while an
    /// empty one leaves it as is. A present embedded message is merged field by field into this
    /// one, which is created first if absent. A null other is ignored.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(DriverServiceUploadProgramRequest other)
    {
        if (other == null)
            return;
        if (other.DriverIdentifier.Length != 0)
            DriverIdentifier = other.DriverIdentifier;
        if (other.request_ != null)
        {
            if (request_ == null)
                Request = new UploadProgramRequestInfo();
            Request.MergeFrom(other.Request);
        }
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        // ReadTag returns 0 at the end of the message being read, which ends the loop.
        while ((tag = input.ReadTag()) != 0)
        {
            switch (tag)
            {
                case 10:
                    // A repeated field 1 overwrites the earlier value, so the last occurrence
                    // wins.
                    DriverIdentifier = input.ReadString();
                    break;
                case 18:
                    // If field 2 appears more than once, later occurrences merge into the message
                    // built from earlier ones instead of replacing it.
                    if (request_ == null)
                        Request = new UploadProgramRequestInfo();
                    input.ReadMessage(Request);
                    break;
                default:
                    // Any other tag, including field 1 or 2 arriving with a different wire type,
                    // is stored in the unknown-field set and later written back unchanged.
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}

/// <summary>
/// Same layout as the upload request, but field 2 holds a ProgramInfo; tags 10 and 18 again come
/// from field numbers 1 and 2 with the length-delimited wire type.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class DriverServiceDownloadProgramRequest : IMessage<DriverServiceDownloadProgramRequest>, IMessage, IEquatable<DriverServiceDownloadProgramRequest>, IDeepCloneable<DriverServiceDownloadProgramRequest>, IBufferMessage
{
    public const int DriverIdentifierFieldNumber = 1;
    public const int ProgramFieldNumber = 2;

    private static readonly MessageParser<DriverServiceDownloadProgramRequest> _parser = new(() => new DriverServiceDownloadProgramRequest());

    private UnknownFieldSet _unknownFields;
    private string driverIdentifier_ = "";
    private ProgramInfo program_;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DriverServiceDownloadProgramRequest()
    {
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DriverServiceDownloadProgramRequest(DriverServiceDownloadProgramRequest other) : this()
    {
        driverIdentifier_ = other.driverIdentifier_;
        // Cloned so the copy owns its own ProgramInfo and edits to it do not reach the original.
        program_ = other.program_?.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageParser<DriverServiceDownloadProgramRequest> Parser => _parser;

    /// <summary>
    /// Entry 42 of the same descriptor list, next after the upload request's 41.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => ServicesReflection.Descriptor.MessageTypes[42];

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public string DriverIdentifier
    {
        get => driverIdentifier_;
        // Null is rejected here as well; an empty string is the unset value and is omitted when
        // writing.
        set => driverIdentifier_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public ProgramInfo Program
    {
        get => program_;
        // Null clears field 2; otherwise the given instance is kept without copying.
        set => program_ = value;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DriverServiceDownloadProgramRequest Clone() => new DriverServiceDownloadProgramRequest(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as DriverServiceDownloadProgramRequest);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool Equals(DriverServiceDownloadProgramRequest other)
    {
        if (other == null)
            return false;
        if (ReferenceEquals(other, this))
            return true;
        if (DriverIdentifier != other.DriverIdentifier)
            return false;
        // object.Equals treats two null programs as equal and otherwise defers to ProgramInfo's
        // own Equals.
        if (!object.Equals(Program, other.Program))
            return false;
        return object.Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        var hash = 1;
        if (DriverIdentifier.Length != 0)
            hash ^= DriverIdentifier.GetHashCode();
        // Only a present program contributes; an absent one leaves the hash unchanged.
        if (program_ != null)
            hash ^= Program.GetHashCode();
        if (_unknownFields != null)
            hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (DriverIdentifier.Length != 0)
        {
            output.WriteRawTag(10);
            output.WriteString(DriverIdentifier);
        }
        // Field 2 goes out as tag 18, then the nested message with its length prefix.
        if (program_ != null)
        {
            output.WriteRawTag(18);
            output.WriteMessage(Program);
        }
        _unknownFields?.WriteTo(ref output);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        var size = 0;
        if (DriverIdentifier.Length != 0)
            size += 1 + CodedOutputStream.ComputeStringSize(DriverIdentifier);
        // One tag byte plus the nested message's length prefix and body, matching the write above.
        if (program_ != null)
            size += 1 + CodedOutputStream.ComputeMessageSize(Program);
        if (_unknownFields != null)
            size += _unknownFields.CalculateSize();
        return size;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(DriverServiceDownloadProgramRequest other)
    {
        if (other == null)
            return;
        // An empty identifier in other counts as unset and does not clear this one.
        if (other.DriverIdentifier.Length != 0)
            DriverIdentifier = other.DriverIdentifier;
        if (other.program_ != null)
        {
            // Created first so the nested merge below has a target; an existing program is merged
            // into, not replaced.
            if (program_ == null)
                Program = new ProgramInfo();
            Program.MergeFrom(other.Program);
        }
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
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
                    // A later tag 18 merges into the program already read rather than starting a
                    // new one.
                    if (program_ == null)
                        Program = new ProgramInfo();
                    input.ReadMessage(Program);
                    break;
                default:
                    // Unrecognised tags are kept so that a later write reproduces them.
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}

/// <summary>
/// Response with a single embedded DownloadProgramResponseInfo in field 1, so its tag here is 10
/// rather than 18.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class DriverServiceDownloadProgramResponse : IMessage<DriverServiceDownloadProgramResponse>, IMessage, IEquatable<DriverServiceDownloadProgramResponse>, IDeepCloneable<DriverServiceDownloadProgramResponse>, IBufferMessage
{
    public const int ResultFieldNumber = 1;

    private static readonly MessageParser<DriverServiceDownloadProgramResponse> _parser = new(() => new DriverServiceDownloadProgramResponse());

    private UnknownFieldSet _unknownFields;
    private DownloadProgramResponseInfo result_;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DriverServiceDownloadProgramResponse()
    {
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DriverServiceDownloadProgramResponse(DriverServiceDownloadProgramResponse other) : this()
    {
        // Only the result and unknown fields exist to copy; the result is cloned when present.
        result_ = other.result_?.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageParser<DriverServiceDownloadProgramResponse> Parser => _parser;

    /// <summary>
    /// Entry 43 of the same descriptor list.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => ServicesReflection.Descriptor.MessageTypes[43];

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DownloadProgramResponseInfo Result
    {
        get => result_;
        set => result_ = value;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DriverServiceDownloadProgramResponse Clone() => new DriverServiceDownloadProgramResponse(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as DriverServiceDownloadProgramResponse);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool Equals(DriverServiceDownloadProgramResponse other)
    {
        if (other == null)
            return false;
        if (ReferenceEquals(other, this))
            return true;
        if (!object.Equals(Result, other.Result))
            return false;
        return object.Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        var hash = 1;
        // With no result and no unknown fields, the hash is 1.
        if (result_ != null)
            hash ^= Result.GetHashCode();
        if (_unknownFields != null)
            hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        // With no result and no unknown fields, nothing is written and CalculateSize returns 0,
        // which is an empty but valid encoding.
        if (result_ != null)
        {
            output.WriteRawTag(10);
            output.WriteMessage(Result);
        }
        _unknownFields?.WriteTo(ref output);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        var size = 0;
        if (result_ != null)
            size += 1 + CodedOutputStream.ComputeMessageSize(Result);
        if (_unknownFields != null)
            size += _unknownFields.CalculateSize();
        return size;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(DriverServiceDownloadProgramResponse other)
    {
        if (other == null)
            return;
        // A null result in other leaves this result untouched; a present one is merged in,
        // creating this result first if needed.
        if (other.result_ != null)
        {
            if (result_ == null)
                Result = new DownloadProgramResponseInfo();
            Result.MergeFrom(other.Result);
        }
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            // With only one known field, an if replaces the switch; tag 10 merges into any result
            // already read.
            if (tag == 10)
            {
                if (result_ == null)
                    Result = new DownloadProgramResponseInfo();
                input.ReadMessage(Result);
            }
            else
            {
                // Every other tag goes to the unknown-field set.
                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            }
        }
    }
}

/// <summary>
/// Request carrying only the driver identifier in field 1, tag 10.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class DriverServiceCaptureScreenRequest : IMessage<DriverServiceCaptureScreenRequest>, IMessage, IEquatable<DriverServiceCaptureScreenRequest>, IDeepCloneable<DriverServiceCaptureScreenRequest>, IBufferMessage
{
    public const int DriverIdentifierFieldNumber = 1;

    private static readonly MessageParser<DriverServiceCaptureScreenRequest> _parser = new(() => new DriverServiceCaptureScreenRequest());

    private UnknownFieldSet _unknownFields;
    private string driverIdentifier_ = "";

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DriverServiceCaptureScreenRequest()
    {
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DriverServiceCaptureScreenRequest(DriverServiceCaptureScreenRequest other) : this()
    {
        // No embedded message exists here, so the copy only shares the string and clones the
        // unknown fields.
        driverIdentifier_ = other.driverIdentifier_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageParser<DriverServiceCaptureScreenRequest> Parser => _parser;

    /// <summary>
    /// Entry 44 of the same descriptor list.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => ServicesReflection.Descriptor.MessageTypes[44];

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public string DriverIdentifier
    {
        get => driverIdentifier_;
        // Null throws; use an empty string for no identifier.
        set => driverIdentifier_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DriverServiceCaptureScreenRequest Clone() => new DriverServiceCaptureScreenRequest(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as DriverServiceCaptureScreenRequest);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool Equals(DriverServiceCaptureScreenRequest other)
    {
        if (other == null)
            return false;
        if (ReferenceEquals(other, this))
            return true;
        // Only the identifier and unknown fields decide equality.
        if (DriverIdentifier != other.DriverIdentifier)
            return false;
        return object.Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        var hash = 1;
        // An empty identifier contributes nothing, so a default instance with no unknown fields
        // hashes to 1.
        if (DriverIdentifier.Length != 0)
            hash ^= DriverIdentifier.GetHashCode();
        if (_unknownFields != null)
            hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        // An empty identifier is skipped, so a default instance writes only its unknown fields.
        if (DriverIdentifier.Length != 0)
        {
            output.WriteRawTag(10);
            output.WriteString(DriverIdentifier);
        }
        _unknownFields?.WriteTo(ref output);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        var size = 0;
        // For an empty identifier the size is just that of the unknown fields, or 0 when there are
        // none.
        if (DriverIdentifier.Length != 0)
            size += 1 + CodedOutputStream.ComputeStringSize(DriverIdentifier);
        if (_unknownFields != null)
            size += _unknownFields.CalculateSize();
        return size;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(DriverServiceCaptureScreenRequest other)
    {
        if (other == null)
            return;
        // Only a non-empty identifier in other replaces this one; unknown fields from both are
        // combined.
        if (other.DriverIdentifier.Length != 0)
            DriverIdentifier = other.DriverIdentifier;
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            // Tag 10 sets the identifier, with the last occurrence winning; every other tag is
            // kept in the unknown-field set.
            if (tag == 10)
                DriverIdentifier = input.ReadString();
            else
                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
        }
    }
}
