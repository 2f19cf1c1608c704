/*
 * Defines two protocol buffer message classes built on Google.Protobuf.
 * OpcUaSetDriverEndpointQuery pairs an endpoint descriptor with a driver identifier, and
 * OpcUaNodeAttribute holds status, value and name wrappers plus source and server timestamps. Each
 * class writes itself through WriteTo, which hands off to InternalWriteTo, and reads through
 * MergeFrom(CodedInputStream), which hands off to InternalMergeFrom. Fields the class does not
 * recognise are kept in _unknownFields so they survive a read and a rewrite. Null sub-messages and
 * empty strings count as unset: writing, sizing and hashing all skip them.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Lanlafen.DORSANEX.Grpc.ProtoContracts {
  [DebuggerDisplay("{ToString(),nq}")]
  public sealed class OpcUaSetDriverEndpointQuery : IMessage<OpcUaSetDriverEndpointQuery>, IMessage, IEquatable<OpcUaSetDriverEndpointQuery>, IDeepCloneable<OpcUaSetDriverEndpointQuery>, IBufferMessage {

    /// <summary>
    /// Field numbers fixed by the wire contract; they set the tag bytes used below and must not
    /// change once peers depend on them.
    /// </summary>
    public const int EndpointFieldNumber = 1;
    public const int DriverIdentifierFieldNumber = 2;

    private static readonly MessageParser<OpcUaSetDriverEndpointQuery> _parser =
      new MessageParser<OpcUaSetDriverEndpointQuery>(() => new OpcUaSetDriverEndpointQuery());

    /// <summary>
    /// Holds fields read from the wire that match no case in InternalMergeFrom; stays null until
    /// one arrives.
    /// </summary>
    private UnknownFieldSet _unknownFields;
    private OpcUaEndpointDescriptor endpoint_;
    /// <summary>
    /// Starts as an empty string rather than null, so the Length checks below never meet null.
    /// </summary>
    private string driverIdentifier_ = "";

    public static MessageParser<OpcUaSetDriverEndpointQuery> Parser => _parser;

    /// <summary>
    /// Looks the descriptor up by its position in the shared reflection list, so that list's order
    /// must keep this message at index 131.
    /// </summary>
    public static MessageDescriptor Descriptor => ContractsReflection.Descriptor.MessageTypes[131];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public OpcUaSetDriverEndpointQuery() {
    }

    /// <summary>
    /// Deep copy: the endpoint sub-message and unknown fields are cloned so that changes to the
    /// copy leave the source unchanged, while the string is immutable and can be shared.
    /// </summary>
    public OpcUaSetDriverEndpointQuery(OpcUaSetDriverEndpointQuery other) : this() {
      endpoint_ = other.endpoint_ != null ? other.endpoint_.Clone() : null;
      driverIdentifier_ = other.driverIdentifier_;
      _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public OpcUaSetDriverEndpointQuery Clone() => new OpcUaSetDriverEndpointQuery(this);

    #region Properties

    /// <summary>
    /// Description of the endpoint.
    /// </summary>
    public OpcUaEndpointDescriptor Endpoint {
      get => endpoint_;
      // Null is allowed and means the field is absent, so it is neither written nor hashed.
      set => endpoint_ = value;
    }

    /// <summary>
    /// Id of the driver with this endpoint.
    /// </summary>
    public string DriverIdentifier {
      get => driverIdentifier_;
      // Null is rejected with an ArgumentNullException, which keeps the empty-string default as
      // the only unset value.
      set => driverIdentifier_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, nameof(value));
    }

    #endregion

    public override bool Equals(object other) => Equals(other as OpcUaSetDriverEndpointQuery);

    public bool Equals(OpcUaSetDriverEndpointQuery other) {
      if (other == null)
        return false;
      if (ReferenceEquals(other, this))
        return true;
      // object.Equals treats two null endpoints as equal, so a pair of queries that both lack an
      // endpoint still match here.
      if (!object.Equals(Endpoint, other.Endpoint))
        return false;
      if (DriverIdentifier != other.DriverIdentifier)
        return false;
      return object.Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      // Each set field's hash is XORed into a seed of 1, so unset fields leave the result
      // unchanged and equal messages hash equally.
      int hash = 1;
      if (endpoint_ != null)
        hash ^= Endpoint.GetHashCode();
      if (DriverIdentifier.Length != 0)
        hash ^= DriverIdentifier.GetHashCode();
      if (_unknownFields != null)
        hash ^= _unknownFields.GetHashCode();
      return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    void IBufferMessage.InternalWriteTo(ref WriteContext output) {
      if (endpoint_ != null) {
        // Tag 10 is field 1 shifted left by three, OR wire type 2 (length-delimited): (1 << 3) | 2
        // = 10.
        output.WriteRawTag(10);
        output.WriteMessage(Endpoint);
      }
      if (DriverIdentifier.Length != 0) {
        // Tag 18 is (2 << 3) | 2 for the length-delimited string field 2.
        output.WriteRawTag(18);
        output.WriteString(DriverIdentifier);
      }
      // Unknown fields go last so a message read from a newer peer writes those bytes back out.
      if (_unknownFields != null)
        _unknownFields.WriteTo(ref output);
    }

    public int CalculateSize() {
      int size = 0;
      if (endpoint_ != null)
        size += 1 + CodedOutputStream.ComputeMessageSize(Endpoint);
      if (DriverIdentifier.Length != 0)
        size += 1 + CodedOutputStream.ComputeStringSize(DriverIdentifier);
      if (_unknownFields != null)
        size += _unknownFields.CalculateSize();
      return size;
    }

    /// <summary>
    /// Merges by protobuf rules, so set fields in other overwrite or merge into this instance and
    /// unset ones leave it as it was.
    /// </summary>
    public void MergeFrom(OpcUaSetDriverEndpointQuery other) {
      if (other == null)
        return;
      if (other.endpoint_ != null) {
        // The endpoint is merged field by field into an existing instance, not replaced, so fields
        // it already holds that other lacks are kept.
        if (endpoint_ == null)
          Endpoint = new OpcUaEndpointDescriptor();
        Endpoint.MergeFrom(other.Endpoint);
      }
      // An empty identifier in other is taken as unset, so merging can never clear a non-empty
      // identifier.
      if (other.DriverIdentifier.Length != 0)
        DriverIdentifier = other.DriverIdentifier;
      _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    void IBufferMessage.InternalMergeFrom(ref ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          case 10:
            // A repeated field 1 in the stream merges into the endpoint already read instead of
            // replacing it, as protobuf requires for embedded messages.
            if (endpoint_ == null)
              Endpoint = new OpcUaEndpointDescriptor();
            input.ReadMessage(Endpoint);
            break;
          case 18:
            // A repeated field 2 overwrites, so the last value in the stream wins.
            DriverIdentifier = input.ReadString();
            break;
          default:
            // Any other tag is stored rather than dropped, so the data round-trips.
            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
        }
      }
    }
  }

  [DebuggerDisplay("{ToString(),nq}")]
  public sealed class OpcUaNodeAttribute : IMessage<OpcUaNodeAttribute>, IMessage, IEquatable<OpcUaNodeAttribute>, IDeepCloneable<OpcUaNodeAttribute>, IBufferMessage {

    public const int StatusFieldNumber = 1;
    public const int ValueFieldNumber = 2;
    public const int NameFieldNumber = 3;
    public const int SourceTimeStampFieldNumber = 4;
    public const int ServerTimeStampFieldNumber = 5;

    private static readonly MessageParser<OpcUaNodeAttribute> _parser =
      new MessageParser<OpcUaNodeAttribute>(() => new OpcUaNodeAttribute());

    /// <summary>
    /// Every data field below is a sub-message reference where null means absent; none of them has
    /// a scalar default.
    /// </summary>
    private UnknownFieldSet _unknownFields;
    private NullableString status_;
    private NullableString value_;
    private NullableString name_;
    private Google.Protobuf.WellKnownTypes.Timestamp sourceTimeStamp_;
    private Google.Protobuf.WellKnownTypes.Timestamp serverTimeStamp_;

    public static MessageParser<OpcUaNodeAttribute> Parser => _parser;

    /// <summary>
    /// Index 132 in the shared reflection list must match this message's position there.
    /// </summary>
    public static MessageDescriptor Descriptor => ContractsReflection.Descriptor.MessageTypes[132];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public OpcUaNodeAttribute() {
    }

    /// <summary>
    /// Clones all five sub-messages and the unknown fields, so the copy shares no mutable state
    /// with the source.
    /// </summary>
    public OpcUaNodeAttribute(OpcUaNodeAttribute other) : this() {
      status_ = other.status_ != null ? other.status_.Clone() : null;
      value_ = other.value_ != null ? other.value_.Clone() : null;
      name_ = other.name_ != null ? other.name_.Clone() : null;
      sourceTimeStamp_ = other.sourceTimeStamp_ != null ? other.sourceTimeStamp_.Clone() : null;
      serverTimeStamp_ = other.serverTimeStamp_ != null ? other.serverTimeStamp_.Clone() : null;
      _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public OpcUaNodeAttribute Clone() => new OpcUaNodeAttribute(this);

    #region Properties

    /// <summary>
    /// Gets status of node.
    /// </summary>
    public NullableString Status {
      get => status_;
      // Setting null marks the status as absent; a NullableString that is present but empty is
      // still written.
      set => status_ = value;
    }

    /// <summary>
    /// Gets the value of node as string.
    /// </summary>
    public NullableString Value {
      get => value_;
      set => value_ = value;
    }

    /// <summary>
    /// Gets name of node.
    /// </summary>
    public NullableString Name {
      get => name_;
      set => name_ = value;
    }

    /// <summary>
    /// Get OPC source timestamp.
    /// </summary>
    public Google.Protobuf.WellKnownTypes.Timestamp SourceTimeStamp {
      get => sourceTimeStamp_;
      set => sourceTimeStamp_ = value;
    }

    /// <summary>
    /// Get OPC server timestamp.
    /// </summary>
    public Google.Protobuf.WellKnownTypes.Timestamp ServerTimeStamp {
      get => serverTimeStamp_;
      set => serverTimeStamp_ = value;
    }

    #endregion

    public override bool Equals(object other) => Equals(other as OpcUaNodeAttribute);

    /// <summary>
    /// Compares the fields in declaration order and stops at the first one that differs; two nulls
    /// count as equal.
    /// </summary>
    public bool Equals(OpcUaNodeAttribute other) {
      if (other == null)
        return false;
      if (ReferenceEquals(other, this))
        return true;
      if (!object.Equals(Status, other.Status))
        return false;
      if (!object.Equals(Value, other.Value))
        return false;
      if (!object.Equals(Name, other.Name))
        return false;
      if (!object.Equals(SourceTimeStamp, other.SourceTimeStamp))
        return false;
      if (!object.Equals(ServerTimeStamp, other.ServerTimeStamp))
        return false;
      return object.Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (status_ != null)
        hash ^= Status.GetHashCode();
      if (value_ != null)
        hash ^= Value.GetHashCode();
      if (name_ != null)
        hash ^= Name.GetHashCode();
      if (sourceTimeStamp_ != null)
        hash ^= SourceTimeStamp.GetHashCode();
      if (serverTimeStamp_ != null)
        hash ^= ServerTimeStamp.GetHashCode();
      if (_unknownFields != null)
        hash ^= _unknownFields.GetHashCode();
      return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    void IBufferMessage.InternalWriteTo(ref WriteContext output) {
      if (status_ != null) {
        // Tags 10, 18, 26, 34 and 42 are fields 1 to 5, each with wire type 2, for example (3 <<
        // 3) | 2 = 26 for the name.
        output.WriteRawTag(10);
        output.WriteMessage(Status);
      }
      if (value_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(Value);
      }
      if (name_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(Name);
      }
      // Timestamps are encoded as embedded messages, length-delimited like the string wrappers.
      if (sourceTimeStamp_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(SourceTimeStamp);
      }
      if (serverTimeStamp_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(ServerTimeStamp);
      }
      if (_unknownFields != null)
        _unknownFields.WriteTo(ref output);
    }

    public int CalculateSize() {
      int size = 0;
      // Each present field adds one tag byte plus its length-prefixed size, because all five field
      // numbers are below 16.
      if (status_ != null)
        size += 1 + CodedOutputStream.ComputeMessageSize(Status);
      if (value_ != null)
        size += 1 + CodedOutputStream.ComputeMessageSize(Value);
      if (name_ != null)
        size += 1 + CodedOutputStream.ComputeMessageSize(Name);
      if (sourceTimeStamp_ != null)
        size += 1 + CodedOutputStream.ComputeMessageSize(SourceTimeStamp);
      if (serverTimeStamp_ != null)
        size += 1 + CodedOutputStream.ComputeMessageSize(ServerTimeStamp);
      if (_unknownFields != null)
        size += _unknownFields.CalculateSize();
      return size;
    }

    /// <summary>
    /// Each present sub-message in other is merged into this one, and a missing target is created
    /// first, so fields that only this instance holds survive.
    /// </summary>
    public void MergeFrom(OpcUaNodeAttribute other) {
      if (other == null)
        return;
      if (other.status_ != null) {
        if (status_ == null)
          Status = new NullableString();
        Status.MergeFrom(other.Status);
      }
      if (other.value_ != null) {
        if (value_ == null)
          Value = new NullableString();
        Value.MergeFrom(other.Value);
      }
      if (other.name_ != null) {
        if (name_ == null)
          Name = new NullableString();
        Name.MergeFrom(other.Name);
      }
      // Timestamp.MergeFrom copies only the seconds and nanos that are set in other, so a partly
      // set timestamp in other can leave the other part of this timestamp as it was.
      if (other.sourceTimeStamp_ != null) {
        if (sourceTimeStamp_ == null)
          SourceTimeStamp = new Google.Protobuf.WellKnownTypes.Timestamp();
        SourceTimeStamp.MergeFrom(other.SourceTimeStamp);
      }
      if (other.serverTimeStamp_ != null) {
        if (serverTimeStamp_ == null)
          ServerTimeStamp = new Google.Protobuf.WellKnownTypes.Timestamp();
        ServerTimeStamp.MergeFrom(other.ServerTimeStamp);
      }
      // Unknown fields from both sides are combined, not replaced.
      _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    void IBufferMessage.InternalMergeFrom(ref ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // Fields may come in any order and may repeat; each one merges into the sub-message that
          // is already there.
          case 10:
            if (status_ == null)
              Status = new NullableString();
            input.ReadMessage(Status);
            break;
          case 18:
            if (value_ == null)
              Value = new NullableString();
            input.ReadMessage(Value);
            break;
          case 26:
            if (name_ == null)
              Name = new NullableString();
            input.ReadMessage(Name);
            break;
          case 34:
            if (sourceTimeStamp_ == null)
              SourceTimeStamp = new Google.Protobuf.WellKnownTypes.Timestamp();
            input.ReadMessage(SourceTimeStamp);
            break;
          case 42:
            if (serverTimeStamp_ == null)
              ServerTimeStamp = new Google.Protobuf.WellKnownTypes.Timestamp();
            input.ReadMessage(ServerTimeStamp);
            break;
          default:
            // Tags that are not listed here, including fields a newer peer adds, are kept for a
            // later write.
            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
        }
      }
    }
  }
}
