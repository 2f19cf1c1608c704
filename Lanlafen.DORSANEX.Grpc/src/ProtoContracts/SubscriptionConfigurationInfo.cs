using System;
using System.CodeDom.Compiler;
using System.Diagnostics;

using Google.Protobuf;
using Google.Protobuf.Reflection;

using Duration = Google.Protobuf.WellKnownTypes.Duration;

namespace Lanlafen.DORSANEX.Grpc.ProtoContracts
{
  /// <summary>
  /// Subscription configuration message.
  /// </summary>
  [DebuggerDisplay("{ToString(),nq}")]
  public sealed class SubscriptionConfigurationInfo : IMessage<SubscriptionConfigurationInfo>, IMessage, IEquatable<SubscriptionConfigurationInfo>, IDeepCloneable<SubscriptionConfigurationInfo>, IBufferMessage
  {
    private static readonly MessageParser<SubscriptionConfigurationInfo> _parser = new MessageParser<SubscriptionConfigurationInfo>(() => new SubscriptionConfigurationInfo());

    private UnknownFieldSet _unknownFields;

    /// <summary>Field number for the "subscription_identifier" field.</summary>
    public const int SubscriptionIdentifierFieldNumber = 1;
    private string subscriptionIdentifier_ = "";

    /// <summary>Field number for the "udp_port" field.</summary>
    public const int UdpPortFieldNumber = 2;
    private int udpPort_;

    /// <summary>Field number for the "snapshot_identifier" field.</summary>
    public const int SnapshotIdentifierFieldNumber = 3;
    private string snapshotIdentifier_ = "";

    /// <summary>Field number for the "min_refresh_period" field.</summary>
    public const int MinRefreshPeriodFieldNumber = 4;
    private Duration minRefreshPeriod_;

    /// <summary>Field number for the "max_refresh_period" field.</summary>
    public const int MaxRefreshPeriodFieldNumber = 5;
    private Duration maxRefreshPeriod_;

    /// <summary>Field number for the "expiration_period" field.</summary>
    public const int ExpirationPeriodFieldNumber = 6;
    private Duration expirationPeriod_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageParser<SubscriptionConfigurationInfo> Parser => _parser;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => ContractsReflection.Descriptor.MessageTypes[209];

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public SubscriptionConfigurationInfo()
    {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public SubscriptionConfigurationInfo(SubscriptionConfigurationInfo other) : this()
    {
      subscriptionIdentifier_ = other.subscriptionIdentifier_;
      udpPort_ = other.udpPort_;
      snapshotIdentifier_ = other.snapshotIdentifier_;
      minRefreshPeriod_ = other.minRefreshPeriod_ != null ? other.minRefreshPeriod_.Clone() : null;
      maxRefreshPeriod_ = other.maxRefreshPeriod_ != null ? other.maxRefreshPeriod_.Clone() : null;
      expirationPeriod_ = other.expirationPeriod_ != null ? other.expirationPeriod_.Clone() : null;
      _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public SubscriptionConfigurationInfo Clone()
    {
      return new SubscriptionConfigurationInfo(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public string SubscriptionIdentifier
    {
      get => subscriptionIdentifier_;
      set => subscriptionIdentifier_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int UdpPort
    {
      get => udpPort_;
      set => udpPort_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public string SnapshotIdentifier
    {
      get => snapshotIdentifier_;
      set => snapshotIdentifier_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Duration MinRefreshPeriod
    {
      get => minRefreshPeriod_;
      set => minRefreshPeriod_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Duration MaxRefreshPeriod
    {
      get => maxRefreshPeriod_;
      set => maxRefreshPeriod_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Duration ExpirationPeriod
    {
      get => expirationPeriod_;
      set => expirationPeriod_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
      return Equals(other as SubscriptionConfigurationInfo);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(SubscriptionConfigurationInfo other)
    {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (SubscriptionIdentifier != other.SubscriptionIdentifier) {
        return false;
      }
      if (UdpPort != other.UdpPort) {
        return false;
      }
      if (SnapshotIdentifier != other.SnapshotIdentifier) {
        return false;
      }
      if (!object.Equals(MinRefreshPeriod, other.MinRefreshPeriod)) {
        return false;
      }
      if (!object.Equals(MaxRefreshPeriod, other.MaxRefreshPeriod)) {
        return false;
      }
      if (!object.Equals(ExpirationPeriod, other.ExpirationPeriod)) {
        return false;
      }
      return object.Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
      int hash = 1;
      if (SubscriptionIdentifier.Length != 0) {
        hash ^= SubscriptionIdentifier.GetHashCode();
      }
      if (UdpPort != 0) {
        hash ^= UdpPort.GetHashCode();
      }
      if (SnapshotIdentifier.Length != 0) {
        hash ^= SnapshotIdentifier.GetHashCode();
      }
      if (minRefreshPeriod_ != null) {
        hash ^= MinRefreshPeriod.GetHashCode();
      }
      if (maxRefreshPeriod_ != null) {
        hash ^= MaxRefreshPeriod.GetHashCode();
      }
      if (expirationPeriod_ != null) {
        hash ^= ExpirationPeriod.GetHashCode();
      }
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override string ToString()
    {
      return JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output)
    {
      output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
      if (SubscriptionIdentifier.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(SubscriptionIdentifier);
      }
      if (UdpPort != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(UdpPort);
      }
      if (SnapshotIdentifier.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(SnapshotIdentifier);
      }
      if (minRefreshPeriod_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(MinRefreshPeriod);
      }
      if (maxRefreshPeriod_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(MaxRefreshPeriod);
      }
      if (expirationPeriod_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(ExpirationPeriod);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
      int size = 0;
      if (SubscriptionIdentifier.Length != 0) {
        size += 1 + CodedOutputStream.ComputeStringSize(SubscriptionIdentifier);
      }
      if (UdpPort != 0) {
        size += 1 + CodedOutputStream.ComputeInt32Size(UdpPort);
      }
      if (SnapshotIdentifier.Length != 0) {
        size += 1 + CodedOutputStream.ComputeStringSize(SnapshotIdentifier);
      }
      if (minRefreshPeriod_ != null) {
        size += 1 + CodedOutputStream.ComputeMessageSize(MinRefreshPeriod);
      }
      if (maxRefreshPeriod_ != null) {
        size += 1 + CodedOutputStream.ComputeMessageSize(MaxRefreshPeriod);
      }
      if (expirationPeriod_ != null) {
        size += 1 + CodedOutputStream.ComputeMessageSize(ExpirationPeriod);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(SubscriptionConfigurationInfo other)
    {
      if (other == null) {
        return;
      }
      if (other.SubscriptionIdentifier.Length != 0) {
        SubscriptionIdentifier = other.SubscriptionIdentifier;
      }
      if (other.UdpPort != 0) {
        UdpPort = other.UdpPort;
      }
      if (other.SnapshotIdentifier.Length != 0) {
        SnapshotIdentifier = other.SnapshotIdentifier;
      }
      if (other.minRefreshPeriod_ != null) {
        if (minRefreshPeriod_ == null) {
          MinRefreshPeriod = new Duration();
        }
        MinRefreshPeriod.MergeFrom(other.MinRefreshPeriod);
      }
      if (other.maxRefreshPeriod_ != null) {
        if (maxRefreshPeriod_ == null) {
          MaxRefreshPeriod = new Duration();
        }
        MaxRefreshPeriod.MergeFrom(other.MaxRefreshPeriod);
      }
      if (other.expirationPeriod_ != null) {
        if (expirationPeriod_ == null) {
          ExpirationPeriod = new Duration();
        }
        ExpirationPeriod.MergeFrom(other.ExpirationPeriod);
      }
      _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input)
    {
      input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
        case 10:
          SubscriptionIdentifier = input.ReadString();
          break;
        case 16:
          UdpPort = input.ReadInt32();
          break;
        case 26:
          SnapshotIdentifier = input.ReadString();
          break;
        case 34:
          if (minRefreshPeriod_ == null) {
            MinRefreshPeriod = new Duration();
          }
          input.ReadMessage(MinRefreshPeriod);
          break;
        case 42:
          if (maxRefreshPeriod_ == null) {
            MaxRefreshPeriod = new Duration();
          }
          input.ReadMessage(MaxRefreshPeriod);
          break;
        case 50:
          if (expirationPeriod_ == null) {
            ExpirationPeriod = new Duration();
          }
          input.ReadMessage(ExpirationPeriod);
          break;
        default:
          _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        }
      }
    }
  }
}
