/*
 * Holds the client-side record of a subscription: its id, the latest timestamp and the named
 * items, with snapshot and state variants that add driver and snapshot or state ids. The channel
 * manager overwrites TimeStamp and Items in place on each received datagram, so one instance is
 * reused for the life of the subscription.
 */
using System;
using System.Linq;
using System.Collections;

namespace Lanlafen.DORSANEX.DorsanexClient
{
  public class BaseClientSubscriptionData
  {
    public Guid SubscriptionIdentifier { get; }
    public DateTime TimeStamp { get; set; }
    public ClientSubscriptionItem[] Items { get; set; } = Array.Empty<ClientSubscriptionItem>();

    protected BaseClientSubscriptionData(Guid subscriptionIdentifier)
    {
      SubscriptionIdentifier = subscriptionIdentifier;
    }
  }

  public class ClientSnapshotSubscriptionData : BaseClientSubscriptionData
  {
    public Guid SnapshotIdentifier { get; }
    public Guid DriverIdentifier { get; }

    public ClientSnapshotSubscriptionData(Guid driverIdentifier, Guid subscriptionIdentifier, Guid snapshotIdentifier): base(subscriptionIdentifier)
    {
      DriverIdentifier = driverIdentifier;
      SnapshotIdentifier = snapshotIdentifier;
    }
  }

  public class ClientStateSubscriptionData : BaseClientSubscriptionData
  {
    public Guid DriverIdentifier { get; }
    public Guid Identifier { get; }
    
    public ClientStateSubscriptionData(Guid driverIdentifier, Guid identifier, Guid subscriptionIdentifier): base(subscriptionIdentifier)
    {
      DriverIdentifier = driverIdentifier;
      Identifier = identifier;
    }
  }

  public class ClientSubscriptionItem
  {
    public string Name { get; }
    public object Value { get; set; }

    /// <summary>
    /// Non-string enumerables print as their elements joined by ", ", with null elements as empty
    /// text; strings, null and other values print as they are. For Name "x" and Value new[] {1, 2}
    /// the result is "x = 1, 2".
    /// </summary>
    public override string ToString()
    {
      var strValue = Value is string || !(Value is IEnumerable)
        ? null
        : string.Join(", ", ((IEnumerable) Value).Cast<object>().Select(x => (x?.ToString() ?? string.Empty)).ToArray());
      return $"{Name} = {strValue ?? Value}";
    }

    public ClientSubscriptionItem(string name)
    {
      Name = name;
      Value = null;
    }
  }
}
