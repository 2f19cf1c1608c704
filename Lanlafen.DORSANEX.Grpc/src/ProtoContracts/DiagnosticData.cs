/*
 * Defines two Protocol Buffers message classes. DiagnosticData holds a start time, an uptime,
 * thread and memory figures, and two repeated lists of DiagnosticThread and DiagnosticProcess
 * entries. DiagnosticProcess holds an id plus four values carried as nested wrapper messages. For
 * each class, WriteTo and MergeFrom(CodedInputStream) hand off to the library, which calls back
 * into InternalWriteTo and InternalMergeFrom. CalculateSize has to report exactly the byte count
 * InternalWriteTo emits, so the skip rules in each must stay in step. Zero scalars and null
 * message fields count as absent: they are skipped when writing, hashing and merging, and tags the
 * parser does not recognise are kept in _unknownFields and written back out.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Lanlafen.DORSANEX.Grpc.ProtoContracts {
    /// <summary>
    /// Message for one diagnostics snapshot; DebuggerDisplay shows the JSON text from ToString. An
    /// absent nested message is null and an absent scalar is zero. The two lists are never null:
    /// they are created with the object and are only replaced, by clones, inside the copy
    /// constructor.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class DiagnosticData : pb::IMessage<DiagnosticData>, pb::IMessage, global::System.IEquatable<DiagnosticData>, pb::IDeepCloneable<DiagnosticData>, pb::IBufferMessage {
        /// <summary>
        /// The factory lambda returns a fresh empty instance for every parse, which the parser then
        /// fills, so parsed messages never share state with one another.
        /// </summary>
        private static readonly pb::MessageParser<DiagnosticData> _parser = new pb::MessageParser<DiagnosticData>(() => new DiagnosticData());
        /// <summary>
        /// Holds fields read from the wire whose tags the switch in InternalMergeFrom does not
        /// handle. It stays null until the first such field arrives, so the code either null-checks
        /// it or passes it to static UnknownFieldSet helpers.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<DiagnosticData> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
            // Resolves the schema description by position 15 in the contract file's message list.
            // Reflection-based code, such as the JSON formatter behind ToString, reads field names
            // and types from it, so this index has to point at this message's entry.
            get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[15]; }
        }

        /// <summary>
        /// Lets code typed as IMessage reach the same static descriptor.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            get { return Descriptor; }
        }


        /// <summary>Field number for the "startTime" field.</summary>
        public const int StartTimeFieldNumber = 1;
        /// <summary>
        /// Field 1. Null means not set, and the field is then left off the wire, left out of the
        /// hash and left untouched by MergeFrom.
        /// </summary>
        private global::Google.Protobuf.WellKnownTypes.Timestamp startTime_;

        /// <summary>Field number for the "upTime" field.</summary>
        public const int UpTimeFieldNumber = 2;
        private global::Google.Protobuf.WellKnownTypes.Duration upTime_;

        /// <summary>Field number for the "threadCount" field.</summary>
        public const int ThreadCountFieldNumber = 3;
        private int threadCount_;

        /// <summary>Field number for the "memoryUsage" field.</summary>
        public const int MemoryUsageFieldNumber = 4;
        /// <summary>
        /// Field 4, written as a fixed 8-byte double under tag 33. Equals compares it bit by bit,
        /// so two NaN values with identical bits are equal while 0.0 and -0.0 are not. Both zeros
        /// are still skipped on write, because -0.0 == 0D is true.
        /// </summary>
        private double memoryUsage_;

        /// <summary>Field number for the "memoryUsageBytes" field.</summary>
        public const int MemoryUsageBytesFieldNumber = 5;
        private long memoryUsageBytes_;

        /// <summary>Field number for the "totalPhysicalMemory" field.</summary>
        public const int TotalPhysicalMemoryFieldNumber = 6;

        /// <summary>Field number for the "totalVirtualMemory" field.</summary>
        public const int TotalVirtualMemoryFieldNumber = 7;
        /// <summary>
        /// Fields 6 and 7 are unsigned values written as varints, so a small value takes one byte
        /// and a value near the 64-bit maximum takes up to 10.
        /// </summary>
        private ulong totalPhysicalMemory_;
        private ulong totalVirtualMemory_;

        /// <summary>Field number for the "totalMemoryUsage" field.</summary>
        public const int TotalMemoryUsageFieldNumber = 8;
        /// <summary>
        /// Field 8 is written as fixed32 (wire type 5), so it always occupies 4 value bytes
        /// whatever the number. For example, 5 costs the same as 4000000000.
        /// </summary>
        private uint totalMemoryUsage_;

        /// <summary>Field number for the "threads" field.</summary>
        public const int ThreadsFieldNumber = 9;
        /// <summary>
        /// Codec for list elements. 74 is the tag every element carries: (9 &lt;&lt; 3) | 2, field
        /// 9 with a length-delimited payload. Each DiagnosticThread is written as its own tagged
        /// entry and read back with DiagnosticThread.Parser.
        /// </summary>
        private static readonly pb::FieldCodec<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DiagnosticThread> _repeated_threads_codec
            = pb::FieldCodec.ForMessage(74, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DiagnosticThread.Parser);

        /// <summary>
        /// Readonly and created up front, so Threads never returns null. Callers add or remove
        /// elements on this instance because there is no setter to swap the list.
        /// </summary>
        private readonly pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DiagnosticThread> threads_ = new pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DiagnosticThread>();

        /// <summary>Field number for the "processes" field.</summary>
        public const int ProcessesFieldNumber = 10;

        /// <summary>
        /// Same scheme as the thread codec, with tag 82 = (10 &lt;&lt; 3) | 2 for field 10.
        /// </summary>
        private static readonly pb::FieldCodec<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DiagnosticProcess> _repeated_processes_codec
            = pb::FieldCodec.ForMessage(82, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DiagnosticProcess.Parser);

        private readonly pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DiagnosticProcess> processes_ = new pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DiagnosticProcess>();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DiagnosticData() {
        }

        /// <summary>
        /// Deep copy. Nested messages and both lists are cloned, so changes to the copy do not
        /// reach other, and scalars are copied by value. The empty constructor does no work of its
        /// own, so chaining to it only runs the field initializers.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DiagnosticData(DiagnosticData other) : this() {
            // A null source stays null, so an unset field stays unset in the copy. An empty
            // Timestamp would instead count as present and be written.
            startTime_ = other.startTime_ != null ? other.startTime_.Clone() : null;
            upTime_ = other.upTime_ != null ? other.upTime_.Clone() : null;
            threadCount_ = other.threadCount_;
            memoryUsage_ = other.memoryUsage_;
            memoryUsageBytes_ = other.memoryUsageBytes_;
            totalPhysicalMemory_ = other.totalPhysicalMemory_;
            totalVirtualMemory_ = other.totalVirtualMemory_;
            totalMemoryUsage_ = other.totalMemoryUsage_;
            // Readonly fields may be assigned here because this is a constructor. The clones
            // replace the empty lists the field initializers just created.
            threads_ = other.threads_.Clone();
            processes_ = other.processes_.Clone();
            // Unknown fields are copied as well, so the copy serialises the same set of fields as
            // the source.
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DiagnosticData Clone() {
            // Goes through the copy constructor, giving the deep copy that IDeepCloneable calls
            // for.
            return new DiagnosticData(this);
        }
        /// <summary>
        /// The setter stores the reference as given, without a null check. Assigning null clears
        /// the field, and later changes to the assigned Timestamp object are seen through this
        /// message.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Google.Protobuf.WellKnownTypes.Timestamp StartTime {
            get { return startTime_; }
            set {
                startTime_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Google.Protobuf.WellKnownTypes.Duration UpTime {
            get { return upTime_; }
            set {
                upTime_ = value;
            }
        }

        /// <summary>
        /// Any int is accepted. 0 counts as unset: it is not written, and merging from a message
        /// that holds 0 leaves this value unchanged.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int ThreadCount {
            get { return threadCount_; }
            set {
                threadCount_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public double MemoryUsage {
            get { return memoryUsage_; }
            set {
                memoryUsage_ = value;
            }
        }

        /// <summary>
        /// Written as a plain int64 varint. Values 0 to 127 take one byte, and any negative value
        /// takes 10.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long MemoryUsageBytes {
            get { return memoryUsageBytes_; }
            set {
                memoryUsageBytes_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ulong TotalPhysicalMemory {
            get { return totalPhysicalMemory_; }
            set {
                totalPhysicalMemory_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ulong TotalVirtualMemory {
            get { return totalVirtualMemory_; }
            set {
                totalVirtualMemory_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public uint TotalMemoryUsage {
            get { return totalMemoryUsage_; }
            set {
                totalMemoryUsage_ = value;
            }
        }

        /// <summary>
        /// Getter only, because the list belongs to this message. MergeFrom and parsing append to
        /// it and never replace it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DiagnosticThread> Threads {
            get { return threads_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pbc::RepeatedField<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DiagnosticProcess> Processes {
            get { return processes_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as DiagnosticData);
        }

        /// <summary>
        /// Field-by-field value equality. Nested messages and lists compare by content through
        /// their own Equals, and list order matters. The double uses the bitwise comparer, and
        /// unknown fields must match too. A null argument gives false; the same reference gives
        /// true at once.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(DiagnosticData other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // object.Equals treats two nulls as equal and a single null as unequal, so an unset
            // StartTime differs from a present but empty Timestamp.
            if (!object.Equals(StartTime, other.StartTime)) return false;
            if (!object.Equals(UpTime, other.UpTime)) return false;
            if (ThreadCount != other.ThreadCount) return false;
            // Bitwise comparison, so NaN payloads are compared exactly and the sign of zero
            // matters.
            if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(MemoryUsage, other.MemoryUsage)) return false;
            if (MemoryUsageBytes != other.MemoryUsageBytes) return false;
            if (TotalPhysicalMemory != other.TotalPhysicalMemory) return false;
            if (TotalVirtualMemory != other.TotalVirtualMemory) return false;
            if (TotalMemoryUsage != other.TotalMemoryUsage) return false;
            if(!threads_.Equals(other.threads_)) return false;
            if(!processes_.Equals(other.processes_)) return false;
            // Compared last, through object.Equals, so two messages that both have no unknown
            // fields (both null) are equal.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            // Starts at 1 and XORs in the hash of each set field, skipping zero and null ones. XOR
            // ignores field order, and two equal hashes cancel out. For example,
            // TotalPhysicalMemory and TotalVirtualMemory both set to 8 add nothing, because 8 ^ 8
            // = 0. Mutating a field changes the hash, so a message should not be changed while it
            // is a key in a hash-based collection.
            int hash = 1;
            if (startTime_ != null) hash ^= StartTime.GetHashCode();
            if (upTime_ != null) hash ^= UpTime.GetHashCode();
            if (ThreadCount != 0) hash ^= ThreadCount.GetHashCode();
            // Uses the bitwise comparer's hash so hashing stays consistent with the bitwise
            // Equals. -0.0 is skipped here like 0.0 because it compares equal to 0D.
            if (MemoryUsage != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(MemoryUsage);
            if (MemoryUsageBytes != 0L) hash ^= MemoryUsageBytes.GetHashCode();
            if (TotalPhysicalMemory != 0UL) hash ^= TotalPhysicalMemory.GetHashCode();
            if (TotalVirtualMemory != 0UL) hash ^= TotalVirtualMemory.GetHashCode();
            if (TotalMemoryUsage != 0) hash ^= TotalMemoryUsage.GetHashCode();
            // The lists are always hashed, even when empty, since they are never null.
            hash ^= threads_.GetHashCode();
            hash ^= processes_.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            // Produces JSON text for debugging through the library formatter, which finds field
            // names via Descriptor.
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
            // Hands off to the library, which calls InternalWriteTo below with a write context
            // over the stream.
            output.WriteRawMessage(this);
        }

        /// <summary>
        /// Writes the set fields in ascending field number, each as a one-byte tag followed by its
        /// value; all field numbers are below 16, so every tag fits in one byte. Each tag is (field
        /// number &lt;&lt; 3) | wire type. For example, 10 is field 1 as a length-delimited
        /// message, and 24 is field 3 as a varint.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
            if (startTime_ != null) {
                output.WriteRawTag(10);
                output.WriteMessage(StartTime);
            }
            if (upTime_ != null) {
                output.WriteRawTag(18);
                output.WriteMessage(UpTime);
            }
            if (ThreadCount != 0) {
                output.WriteRawTag(24);
                // An int32 varint, so a negative ThreadCount takes 10 bytes.
                output.WriteInt32(ThreadCount);
            }
            if (MemoryUsage != 0D) {
                // 33 = (4 << 3) | 1. Wire type 1 is the fixed 64-bit form used for doubles.
                output.WriteRawTag(33);
                output.WriteDouble(MemoryUsage);
            }
            if (MemoryUsageBytes != 0L) {
                output.WriteRawTag(40);
                output.WriteInt64(MemoryUsageBytes);
            }
            if (TotalPhysicalMemory != 0UL) {
                output.WriteRawTag(48);
                output.WriteUInt64(TotalPhysicalMemory);
            }
            if (TotalVirtualMemory != 0UL) {
                output.WriteRawTag(56);
                output.WriteUInt64(TotalVirtualMemory);
            }
            if (TotalMemoryUsage != 0) {
                // 69 = (8 << 3) | 5. Wire type 5 is fixed 32-bit, matching WriteFixed32.
                output.WriteRawTag(69);
                output.WriteFixed32(TotalMemoryUsage);
            }
            // Each list writes one tagged, length-prefixed entry per element through its codec,
            // and an empty list writes nothing.
            threads_.WriteTo(ref output, _repeated_threads_codec);
            processes_.WriteTo(ref output, _repeated_processes_codec);
            // Unknown fields go last, so any field this class did not recognise while parsing is
            // written back out.
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        /// <summary>
        /// Must total exactly what InternalWriteTo emits, using the same skip rules; the leading 1
        /// in each term is the one-byte tag. Example: ThreadCount 300 and MemoryUsage 1.5, with
        /// everything else unset, give (1 + 2) + (1 + 8) = 12 bytes, since 300 needs two varint
        /// bytes.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (startTime_ != null) {
                // ComputeMessageSize counts the length prefix as well as the nested message's own
                // bytes.
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(StartTime);
            }
            if (upTime_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(UpTime);
            }
            if (ThreadCount != 0) {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(ThreadCount);
            }
            if (MemoryUsage != 0D) {
                // A double always takes 8 bytes on the wire, whatever its value.
                size += 1 + 8;
            }
            if (MemoryUsageBytes != 0L) {
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(MemoryUsageBytes);
            }
            if (TotalPhysicalMemory != 0UL) {
                size += 1 + pb::CodedOutputStream.ComputeUInt64Size(TotalPhysicalMemory);
            }
            if (TotalVirtualMemory != 0UL) {
                size += 1 + pb::CodedOutputStream.ComputeUInt64Size(TotalVirtualMemory);
            }
            if (TotalMemoryUsage != 0) {
                // fixed32 always takes 4 bytes, unlike the varint fields above.
                size += 1 + 4;
            }
            // Counts every element's tag, length prefix and body, and counts 0 for an empty list.
            size += threads_.CalculateSize(_repeated_threads_codec);
            size += processes_.CalculateSize(_repeated_processes_codec);
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        /// <summary>
        /// Merges other into this instance. A null other is ignored, nested messages merge field by
        /// field, non-zero scalars overwrite, lists append and unknown fields are combined. A zero
        /// in other never clears a value here, so a merge cannot reset a field to 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(DiagnosticData other) {
            if (other == null) {
                return;
            }
            if (other.startTime_ != null) {
                // A missing target is created first, so other's values are copied into an instance
                // this message holds rather than other's object being shared. When a Timestamp is
                // already present, only the parts set in other's Timestamp overwrite it.
                if (startTime_ == null) {
                    StartTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
                }
                StartTime.MergeFrom(other.StartTime);
            }
            if (other.upTime_ != null) {
                if (upTime_ == null) {
                    UpTime = new global::Google.Protobuf.WellKnownTypes.Duration();
                }
                UpTime.MergeFrom(other.UpTime);
            }
            if (other.ThreadCount != 0) {
                ThreadCount = other.ThreadCount;
            }
            if (other.MemoryUsage != 0D) {
                MemoryUsage = other.MemoryUsage;
            }
            if (other.MemoryUsageBytes != 0L) {
                MemoryUsageBytes = other.MemoryUsageBytes;
            }
            if (other.TotalPhysicalMemory != 0UL) {
                TotalPhysicalMemory = other.TotalPhysicalMemory;
            }
            if (other.TotalVirtualMemory != 0UL) {
                TotalVirtualMemory = other.TotalVirtualMemory;
            }
            if (other.TotalMemoryUsage != 0) {
                TotalMemoryUsage = other.TotalMemoryUsage;
            }
            // Appends other's elements after the existing ones. Duplicates are not removed, so
            // merging the same message twice doubles both lists.
            threads_.Add(other.threads_);
            processes_.Add(other.processes_);
            // The result is stored back because _unknownFields may start as null.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
            // Parses into this existing instance, so values already present are merged with what
            // is read, not cleared first. The library calls InternalMergeFrom below.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
            // Reads tag after tag until ReadTag returns 0, which marks the end of the input or of
            // the current length-limited message. A field that appears twice keeps the last scalar
            // value, merges message values and appends list entries.
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                switch(tag) {
                    default:
                        // Unrecognised tags are kept as unknown fields, including a known field
                        // number sent with an unexpected wire type, because its tag value differs.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                     case 10: {
                            // A second tag 10 merges into the Timestamp already read rather than
                            // replacing it.
                            if (startTime_ == null) {
                                StartTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
                            }
                            input.ReadMessage(StartTime);
                            break;
                        }
                     case 18: {
                            if (upTime_ == null) {
                                UpTime = new global::Google.Protobuf.WellKnownTypes.Duration();
                            }
                            input.ReadMessage(UpTime);
                            break;
                        }
                     case 24: {
                            // A 0 read from the wire is still assigned, since an explicit 0 is a
                            // legal encoding of the default.
                            ThreadCount = input.ReadInt32();
                            break;
                        }
                     case 33: {
                            MemoryUsage = input.ReadDouble();
                            break;
                        }
                     case 40: {
                            MemoryUsageBytes = input.ReadInt64();
                            break;
                        }
                     case 48: {
                            TotalPhysicalMemory = input.ReadUInt64();
                            break;
                        }
                     case 56: {
                            TotalVirtualMemory = input.ReadUInt64();
                            break;
                        }
                     case 69: {
                            // Reads exactly 4 bytes, matching the fixed32 encoding used on write.
                            TotalMemoryUsage = input.ReadFixed32();
                            break;
                        }
                     case 74: {
                            // Each tag-74 entry adds one DiagnosticThread. AddEntriesFrom reads
                            // the length-delimited element with the codec's parser and appends it.
                            threads_.AddEntriesFrom(ref input, _repeated_threads_codec);
                            break;
                        }
                     case 82: {
                            processes_.AddEntriesFrom(ref input, _repeated_processes_codec);
                            break;
                        }
                }
            }
        }
    }

    /// <summary>
    /// Message for one process. Apart from ProcessID, every value is a nested message, so presence
    /// is marked by null rather than by a zero value, and a present wrapper is written even if its
    /// contents are empty. The parsing, merging, hashing and sizing rules follow the same pattern
    /// as DiagnosticData.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class DiagnosticProcess : pb::IMessage<DiagnosticProcess>, pb::IMessage, global::System.IEquatable<DiagnosticProcess>, pb::IDeepCloneable<DiagnosticProcess>, pb::IBufferMessage {
        private static readonly pb::MessageParser<DiagnosticProcess> _parser = new pb::MessageParser<DiagnosticProcess>(() => new DiagnosticProcess());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<DiagnosticProcess> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
            // Position 16 in the contract file's message list. This is what ToString and other
            // reflection-based code use to find this message's fields.
            get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor.MessageTypes[16]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            get { return Descriptor; }
        }


        /// <summary>Field number for the "processID" field.</summary>
        public const int ProcessIDFieldNumber = 1;
        /// <summary>
        /// Field 1, a plain int. 0 counts as unset, so a ProcessID of 0 is neither written nor
        /// copied by MergeFrom.
        /// </summary>
        private int processID_;

        /// <summary>Field number for the "processName" field.</summary>
        public const int ProcessNameFieldNumber = 2;
        private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString processName_;

        /// <summary>Field number for the "threadCount" field.</summary>
        public const int ThreadCountFieldNumber = 3;

        /// <summary>Field number for the "memoryUsageBytes" field.</summary>
        public const int MemoryUsageBytesFieldNumber = 4;

        /// <summary>Field number for the "memoryUsage" field.</summary>
        public const int MemoryUsageFieldNumber = 5;
        /// <summary>
        /// Fields 3 to 5, held as wrapper messages; null means absent.
        /// </summary>
        private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullableint32 threadCount_;
        private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullableint64 memoryUsageBytes_;
        private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullabledouble memoryUsage_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DiagnosticProcess() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DiagnosticProcess(DiagnosticProcess other) : this() {
            // Each wrapper that is present is cloned, so the copy can be changed independently.
            // Null stays null, so the field stays absent.
            processID_ = other.processID_;
            processName_ = other.processName_ != null ? other.processName_.Clone() : null;
            threadCount_ = other.threadCount_ != null ? other.threadCount_.Clone() : null;
            memoryUsageBytes_ = other.memoryUsageBytes_ != null ? other.memoryUsageBytes_.Clone() : null;
            memoryUsage_ = other.memoryUsage_ != null ? other.memoryUsage_.Clone() : null;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DiagnosticProcess Clone() {
            return new DiagnosticProcess(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int ProcessID {
            get { return processID_; }
            set {
                processID_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString ProcessName {
            // Stores the given reference as is, and null removes the field.
            get { return processName_; }
            set {
                processName_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullableint32 ThreadCount {
            get { return threadCount_; }
            set {
                threadCount_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullableint64 MemoryUsageBytes {
            get { return memoryUsageBytes_; }
            set {
                memoryUsageBytes_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullabledouble MemoryUsage {
            get { return memoryUsage_; }
            set {
                memoryUsage_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as DiagnosticProcess);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(DiagnosticProcess other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // ProcessID compares by value. Each wrapper compares through its own Equals via
            // object.Equals, where null equals only null.
            if (ProcessID != other.ProcessID) return false;
            if (!object.Equals(ProcessName, other.ProcessName)) return false;
            if (!object.Equals(ThreadCount, other.ThreadCount)) return false;
            if (!object.Equals(MemoryUsageBytes, other.MemoryUsageBytes)) return false;
            if (!object.Equals(MemoryUsage, other.MemoryUsage)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            // Same XOR scheme as DiagnosticData. A present wrapper adds its own hash even when its
            // contents are default, which keeps unset and empty apart.
            int hash = 1;
            if (ProcessID != 0) hash ^= ProcessID.GetHashCode();
            if (processName_ != null) hash ^= ProcessName.GetHashCode();
            if (threadCount_ != null) hash ^= ThreadCount.GetHashCode();
            if (memoryUsageBytes_ != null) hash ^= MemoryUsageBytes.GetHashCode();
            if (memoryUsage_ != null) hash ^= MemoryUsage.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
            if (ProcessID != 0) {
                // 8 = (1 << 3) | 0, a varint, so a negative ProcessID takes 10 bytes.
                output.WriteRawTag(8);
                output.WriteInt32(ProcessID);
            }
            if (processName_ != null) {
                // Tags 18, 26, 34 and 42 are fields 2 to 5 with wire type 2. Each wrapper is
                // written as a length prefix followed by its own encoding, even when that encoding
                // is empty.
                output.WriteRawTag(18);
                output.WriteMessage(ProcessName);
            }
            if (threadCount_ != null) {
                output.WriteRawTag(26);
                output.WriteMessage(ThreadCount);
            }
            if (memoryUsageBytes_ != null) {
                output.WriteRawTag(34);
                output.WriteMessage(MemoryUsageBytes);
            }
            if (memoryUsage_ != null) {
                output.WriteRawTag(42);
                output.WriteMessage(MemoryUsage);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        /// <summary>
        /// Mirrors InternalWriteTo. Example: ProcessID 1234 and a ThreadCount wrapper whose own
        /// encoding is empty give (1 + 2) + (1 + 1) = 5 bytes. 1234 needs two varint bytes, and the
        /// empty wrapper is just its one-byte length 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (ProcessID != 0) {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(ProcessID);
            }
            if (processName_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(ProcessName);
            }
            if (threadCount_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(ThreadCount);
            }
            if (memoryUsageBytes_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(MemoryUsageBytes);
            }
            if (memoryUsage_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(MemoryUsage);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(DiagnosticProcess other) {
            // Same rules as DiagnosticData.MergeFrom. ProcessID is copied only when it is
            // non-zero. Each wrapper present in other is merged into this message's wrapper, which
            // is created first if missing, so the two messages never end up holding the same
            // wrapper object.
            if (other == null) {
                return;
            }
            if (other.ProcessID != 0) {
                ProcessID = other.ProcessID;
            }
            if (other.processName_ != null) {
                if (processName_ == null) {
                    ProcessName = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
                }
                ProcessName.MergeFrom(other.ProcessName);
            }
            if (other.threadCount_ != null) {
                if (threadCount_ == null) {
                    ThreadCount = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullableint32();
                }
                ThreadCount.MergeFrom(other.ThreadCount);
            }
            if (other.memoryUsageBytes_ != null) {
                if (memoryUsageBytes_ == null) {
                    MemoryUsageBytes = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullableint64();
                }
                MemoryUsageBytes.MergeFrom(other.MemoryUsageBytes);
            }
            if (other.memoryUsage_ != null) {
                if (memoryUsage_ == null) {
                    MemoryUsage = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullabledouble();
                }
                MemoryUsage.MergeFrom(other.MemoryUsage);
            }
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
            // Parses into this instance, and the library then calls InternalMergeFrom below.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Grpc")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
            // Reads tags until 0. A wrapper field that appears more than once is merged into the
            // same instance rather than replaced.
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                switch(tag) {
                    default:
                        // Unhandled tags are kept so they are written back out by InternalWriteTo.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                     case 8: {
                            ProcessID = input.ReadInt32();
                            break;
                        }
                     case 18: {
                            if (processName_ == null) {
                                ProcessName = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
                            }
                            input.ReadMessage(ProcessName);
                            break;
                        }
                     case 26: {
                            if (threadCount_ == null) {
                                ThreadCount = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullableint32();
                            }
                            input.ReadMessage(ThreadCount);
                            break;
                        }
                     case 34: {
                            if (memoryUsageBytes_ == null) {
                                MemoryUsageBytes = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullableint64();
                            }
                            input.ReadMessage(MemoryUsageBytes);
                            break;
                        }
                     case 42: {
                            if (memoryUsage_ == null) {
                                MemoryUsage = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.Nullabledouble();
                            }
                            input.ReadMessage(MemoryUsage);
                            break;
                        }
                }
            }
        }
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
