/*
 * Defines three protobuf message classes, each wrapping a shared base message with extra fields.
 * The first holds only a driver structure base. The snapshot configuration adds a read period, a
 * list of item descriptors and a source string. The item descriptor adds one item string. Every
 * class serializes through the Google.Protobuf buffer path: WriteTo hands off to InternalWriteTo,
 * MergeFrom of a stream hands off to InternalMergeFrom, and CalculateSize must predict exactly the
 * bytes InternalWriteTo emits. Message fields are null when absent and are skipped on write, while
 * unrecognized input fields are kept and written back out.
 */
using System.CodeDom.Compiler;
using System.Diagnostics;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using pbwkt = global::Google.Protobuf.WellKnownTypes;

namespace Lanlafen.DORSANEX.Grpc.ProtoContracts;

/// <summary>
/// The debugger shows the JSON diagnostic string from ToString, and the nq specifier drops the
/// surrounding quotes.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class MazakDriverStructureInfo : pb::IMessage<MazakDriverStructureInfo>, pb::IBufferMessage
{
    /// <summary>
    /// One shared parser creates empty instances and fills them through InternalMergeFrom, so every
    /// caller of Parser reuses this single object.
    /// </summary>
    private static readonly pb::MessageParser<MazakDriverStructureInfo> _parser =
        new pb::MessageParser<MazakDriverStructureInfo>(() => new MazakDriverStructureInfo());

    /// <summary>
    /// Holds fields whose tags this class does not recognize. It stays null until such a field is
    /// read or merged, and every member below treats null as empty.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// The wire tag 10 used below is (1 &lt;&lt; 3) | 2, meaning field 1 with the length-delimited
    /// wire type.
    /// </summary>
    public const int BaseFieldNumber = 1;
    private DriverStructureInfo base_;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static pb::MessageParser<MazakDriverStructureInfo> Parser => _parser;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor => ContractsReflection.Descriptor.MessageTypes[88];

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public MazakDriverStructureInfo()
    {
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public MazakDriverStructureInfo(MazakDriverStructureInfo other) : this()
    {
        // Deep copy: the base message and unknown fields are cloned, so later changes to the copy
        // do not reach other.
        base_ = other.base_ != null ? other.base_.Clone() : null;
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public MazakDriverStructureInfo Clone() => new MazakDriverStructureInfo(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DriverStructureInfo Base
    {
        get => base_;
        set => base_ = value;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as MazakDriverStructureInfo);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool Equals(MazakDriverStructureInfo other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        // object.Equals treats two nulls as equal and a null against a set value as unequal, so an
        // absent Base only matches another absent Base.
        if (!object.Equals(Base, other.Base))
        {
            return false;
        }
        // Unknown fields take part in equality. Two messages with equal known fields but different
        // unrecognized data therefore compare unequal.
        return object.Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        // Starts at 1 and XORs in the hash of each present field. Absent fields contribute
        // nothing, which matches Equals treating two nulls as equal.
        int hash = 1;
        if (base_ != null)
        {
            hash ^= Base.GetHashCode();
        }
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override string ToString() => pb::JsonFormatter.ToDiagnosticString(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output)
    {
        // Uses the buffer-based writer, which calls InternalWriteTo below.
        output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
    {
        // A null Base is omitted entirely, so nothing reaches the output for it.
        if (base_ != null)
        {
            output.WriteRawTag(10);
            output.WriteMessage(Base);
        }
        if (_unknownFields != null)
        {
            // Unknown fields are written after the known ones, so unrecognized input passes
            // through a read-write cycle unchanged.
            _unknownFields.WriteTo(ref output);
        }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        // Must stay in step with InternalWriteTo. Each present message field costs one tag byte
        // plus the length prefix and body that ComputeMessageSize returns; a Base encoding to 5
        // bytes gives 1 + (1 + 5) = 7.
        int size = 0;
        if (base_ != null)
        {
            // One byte suffices for the tag because 10 is below 128 and fits in a single varint
            // byte.
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Base);
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(MazakDriverStructureInfo other)
    {
        // A null source leaves this message unchanged instead of throwing.
        if (other == null)
        {
            return;
        }
        if (other.base_ != null)
        {
            // Merging combines nested messages field by field instead of replacing Base. A fresh
            // instance is created only when this side has none.
            if (base_ == null)
            {
                Base = new DriverStructureInfo();
            }
            Base.MergeFrom(other.Base);
        }
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
    {
        uint tag;
        // ReadTag returns 0 at the end of the current message or input, which ends the loop.
        while ((tag = input.ReadTag()) != 0)
        {
            switch (tag)
            {
                case 10:
                    // A repeated occurrence of field 1 merges into the existing Base rather than
                    // replacing it, following protobuf rules for message fields.
                    if (base_ == null)
                    {
                        Base = new DriverStructureInfo();
                    }
                    input.ReadMessage(Base);
                    break;
                default:
                    // Any other tag, including a known field number with an unexpected wire type,
                    // is stored verbatim so it can be written back out.
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}

[DebuggerDisplay("{ToString(),nq}")]
public sealed class MazakSnapshotConfigurationInfo : pb::IMessage<MazakSnapshotConfigurationInfo>, pb::IBufferMessage
{
    private static readonly pb::MessageParser<MazakSnapshotConfigurationInfo> _parser =
        new pb::MessageParser<MazakSnapshotConfigurationInfo>(() => new MazakSnapshotConfigurationInfo());

    /// <summary>
    /// Codec for repeated field 3. Tag 26 is (3 &lt;&lt; 3) | 2, and each element is written with
    /// its own tag and length prefix.
    /// </summary>
    private static readonly pb::FieldCodec<SnapshotItemDescriptorInfoOneOf> _repeated_items_codec =
        pb::FieldCodec.ForMessage(26, SnapshotItemDescriptorInfoOneOf.Parser);

    private pb::UnknownFieldSet _unknownFields;

    public const int BaseFieldNumber = 1;
    private SnapshotConfigurationBaseInfo base_;

    public const int ReadPeriodFieldNumber = 2;
    /// <summary>
    /// A google.protobuf.Duration message that is null when unset. A set zero duration still writes
    /// tag 18 with length 0, so unset and zero stay distinguishable.
    /// </summary>
    private pbwkt::Duration readPeriod_;

    public const int ItemsFieldNumber = 3;
    /// <summary>
    /// Readonly and never null, so callers change entries in place through Items instead of
    /// assigning a new list.
    /// </summary>
    private readonly pbc::RepeatedField<SnapshotItemDescriptorInfoOneOf> items_ =
        new pbc::RepeatedField<SnapshotItemDescriptorInfoOneOf>();

    public const int SourceFieldNumber = 4;
    private NullableString source_;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static pb::MessageParser<MazakSnapshotConfigurationInfo> Parser => _parser;

    /// <summary>
    /// Index 89 ties this class to its entry in the shared descriptor, so reordering messages in
    /// the schema changes which entry is returned.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor => ContractsReflection.Descriptor.MessageTypes[89];

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public MazakSnapshotConfigurationInfo()
    {
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public MazakSnapshotConfigurationInfo(MazakSnapshotConfigurationInfo other) : this()
    {
        base_ = other.base_ != null ? other.base_.Clone() : null;
        readPeriod_ = other.readPeriod_ != null ? other.readPeriod_.Clone() : null;
        // The list is cloned rather than shared, so adding to the copy's Items leaves other's list
        // untouched.
        items_ = other.items_.Clone();
        source_ = other.source_ != null ? other.source_.Clone() : null;
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public MazakSnapshotConfigurationInfo Clone() => new MazakSnapshotConfigurationInfo(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public SnapshotConfigurationBaseInfo Base
    {
        get => base_;
        set => base_ = value;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public pbwkt::Duration ReadPeriod
    {
        get => readPeriod_;
        set => readPeriod_ = value;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public pbc::RepeatedField<SnapshotItemDescriptorInfoOneOf> Items => items_;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public NullableString Source
    {
        get => source_;
        set => source_ = value;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as MazakSnapshotConfigurationInfo);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool Equals(MazakSnapshotConfigurationInfo other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (!object.Equals(Base, other.Base))
        {
            return false;
        }
        if (!object.Equals(ReadPeriod, other.ReadPeriod))
        {
            return false;
        }
        // RepeatedField equality compares counts and then elements in order. The same items in a
        // different order are unequal.
        if (!items_.Equals(other.items_))
        {
            return false;
        }
        if (!object.Equals(Source, other.Source))
        {
            return false;
        }
        return object.Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (base_ != null)
        {
            hash ^= Base.GetHashCode();
        }
        if (readPeriod_ != null)
        {
            hash ^= ReadPeriod.GetHashCode();
        }
        // The list hash is always mixed in, even for an empty list, because the list itself is
        // never null.
        hash ^= items_.GetHashCode();
        if (source_ != null)
        {
            hash ^= Source.GetHashCode();
        }
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override string ToString() => pb::JsonFormatter.ToDiagnosticString(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
    {
        // Fields are written in ascending field-number order (1, 2, 3, 4), followed by unknown
        // fields.
        if (base_ != null)
        {
            output.WriteRawTag(10);
            output.WriteMessage(Base);
        }
        if (readPeriod_ != null)
        {
            output.WriteRawTag(18);
            output.WriteMessage(ReadPeriod);
        }
        // Writes nothing for an empty list. Otherwise it writes one tagged, length-prefixed entry
        // per element.
        items_.WriteTo(ref output, _repeated_items_codec);
        if (source_ != null)
        {
            output.WriteRawTag(34);
            output.WriteMessage(Source);
        }
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        if (base_ != null)
        {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Base);
        }
        if (readPeriod_ != null)
        {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(ReadPeriod);
        }
        // Each element adds its own tag and length, so three entries that each encode to 4 bytes
        // add 3 × (1 + 1 + 4) = 18.
        size += items_.CalculateSize(_repeated_items_codec);
        if (source_ != null)
        {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Source);
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(MazakSnapshotConfigurationInfo other)
    {
        if (other == null)
        {
            return;
        }
        if (other.base_ != null)
        {
            if (base_ == null)
            {
                Base = new SnapshotConfigurationBaseInfo();
            }
            Base.MergeFrom(other.Base);
        }
        // ReadPeriod and Source follow the same rule as Base. A missing value on this side is
        // created empty and then merged, and a null on other leaves the current value as it is.
        if (other.readPeriod_ != null)
        {
            if (readPeriod_ == null)
            {
                ReadPeriod = new pbwkt::Duration();
            }
            ReadPeriod.MergeFrom(other.ReadPeriod);
        }
        // Entries from other are appended after the existing ones without de-duplication, so
        // merging the same source twice doubles them.
        items_.Add(other.items_);
        if (other.source_ != null)
        {
            if (source_ == null)
            {
                Source = new NullableString();
            }
            Source.MergeFrom(other.Source);
        }
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            switch (tag)
            {
                case 10:
                    if (base_ == null)
                    {
                        Base = new SnapshotConfigurationBaseInfo();
                    }
                    input.ReadMessage(Base);
                    break;
                case 18:
                    if (readPeriod_ == null)
                    {
                        ReadPeriod = new pbwkt::Duration();
                    }
                    input.ReadMessage(ReadPeriod);
                    break;
                case 26:
                    // Each occurrence of tag 26 adds one element. Entries spread across the input
                    // keep their arrival order.
                    items_.AddEntriesFrom(ref input, _repeated_items_codec);
                    break;
                case 34:
                    // Tag 34 is (4 << 3) | 2. A second occurrence merges into the Source already
                    // read.
                    if (source_ == null)
                    {
                        Source = new NullableString();
                    }
                    input.ReadMessage(Source);
                    break;
                default:
                    // Tags from fields this schema lacks land here and are later emitted after
                    // field 4 by InternalWriteTo.
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}

[DebuggerDisplay("{ToString(),nq}")]
public sealed class MazakSnapshotItemDescriptorInfo : pb::IMessage<MazakSnapshotItemDescriptorInfo>, pb::IBufferMessage
{
    private static readonly pb::MessageParser<MazakSnapshotItemDescriptorInfo> _parser =
        new pb::MessageParser<MazakSnapshotItemDescriptorInfo>(() => new MazakSnapshotItemDescriptorInfo());

    private pb::UnknownFieldSet _unknownFields;

    public const int BaseFieldNumber = 1;
    private SnapshotItemDescriptorInfo base_;

    /// <summary>
    /// Field 2, whose wire tag 18 is (2 &lt;&lt; 3) | 2.
    /// </summary>
    public const int ItemFieldNumber = 2;
    private NullableString item_;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static pb::MessageParser<MazakSnapshotItemDescriptorInfo> Parser => _parser;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor => ContractsReflection.Descriptor.MessageTypes[90];

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public MazakSnapshotItemDescriptorInfo()
    {
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public MazakSnapshotItemDescriptorInfo(MazakSnapshotItemDescriptorInfo other) : this()
    {
        base_ = other.base_ != null ? other.base_.Clone() : null;
        // Both nested messages are cloned independently, so a copy never shares Base or Item with
        // other.
        item_ = other.item_ != null ? other.item_.Clone() : null;
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public MazakSnapshotItemDescriptorInfo Clone() => new MazakSnapshotItemDescriptorInfo(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public SnapshotItemDescriptorInfo Base
    {
        get => base_;
        set => base_ = value;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public NullableString Item
    {
        get => item_;
        set => item_ = value;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as MazakSnapshotItemDescriptorInfo);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool Equals(MazakSnapshotItemDescriptorInfo other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (!object.Equals(Base, other.Base))
        {
            return false;
        }
        // Item is compared by value through the NullableString's own Equals, with the same null
        // rules as Base.
        if (!object.Equals(Item, other.Item))
        {
            return false;
        }
        return object.Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (base_ != null)
        {
            hash ^= Base.GetHashCode();
        }
        if (item_ != null)
        {
            // The Item hash joins the XOR only when Item is set, so clearing Item to null removes
            // its contribution.
            hash ^= Item.GetHashCode();
        }
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override string ToString() => pb::JsonFormatter.ToDiagnosticString(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
    {
        if (base_ != null)
        {
            output.WriteRawTag(10);
            output.WriteMessage(Base);
        }
        // Item follows Base, so output always keeps field order 1 then 2 regardless of assignment
        // order.
        if (item_ != null)
        {
            output.WriteRawTag(18);
            output.WriteMessage(Item);
        }
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        // With both fields present and each encoding to 3 bytes, the result is (1 + 1 + 3) × 2 =
        // 10.
        int size = 0;
        if (base_ != null)
        {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Base);
        }
        if (item_ != null)
        {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Item);
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(MazakSnapshotItemDescriptorInfo other)
    {
        if (other == null)
        {
            return;
        }
        if (other.base_ != null)
        {
            if (base_ == null)
            {
                Base = new SnapshotItemDescriptorInfo();
            }
            Base.MergeFrom(other.Base);
        }
        // An Item present on other merges into the existing Item. A null Item on other leaves this
        // one as it is.
        if (other.item_ != null)
        {
            if (item_ == null)
            {
                Item = new NullableString();
            }
            Item.MergeFrom(other.Item);
        }
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            switch (tag)
            {
                case 10:
                    if (base_ == null)
                    {
                        Base = new SnapshotItemDescriptorInfo();
                    }
                    input.ReadMessage(Base);
                    break;
                // Item is created lazily here, so after parsing it is null only when tag 18 never
                // appeared.
                case 18:
                    if (item_ == null)
                    {
                        Item = new NullableString();
                    }
                    input.ReadMessage(Item);
                    break;
                default:
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}
