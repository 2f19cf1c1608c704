using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.DorsanexClient;
using Xunit;

namespace Contracts.Tests;

public class UdpParserTests
{
    private static byte[] Datagram(Guid subscription, DateTime time, int magic2, params (string Name, object Value)[] items)
    {
        var buffer = new byte[2048];
        var offset = 0;
        UdpFormatter.Serialize(subscription, buffer, ref offset);
        UdpFormatter.Serialize(UdpFormatter.Magic1, buffer, ref offset);
        UdpFormatter.Serialize(time, buffer, ref offset);
        UdpFormatter.Serialize(magic2, buffer, ref offset);
        UdpFormatter.Serialize(items.Length, buffer, ref offset);
        foreach (var (name, value) in items)
        {
            UdpFormatter.Serialize(name, buffer, ref offset);
            UdpFormatter.Serialize(value, buffer, ref offset);
        }
        return buffer[..offset];
    }

    [Fact]
    public void ParsesSubscriptionTimeAndEachItemWithItsKind()
    {
        var subscription = Guid.NewGuid();
        var time = new DateTime(2024, 5, 17, 8, 30, 0, DateTimeKind.Utc);
        var datagram = Datagram(subscription, time, UdpFormatter.Magic2,
            ("Feedrate", 1200.5), ("Program", "O1000"), ("Tool", null), ("Spindle", new InvalidOperationException("read failed")));

        var result = UdpParser.Parse(datagram);

        Assert.Equal(subscription, result.SubscriptionIdentifier);
        Assert.Equal(time, result.TimeStamp);
        Assert.Collection(result.Values,
            v => { Assert.Equal(("Feedrate", 1200.5, UdpParserResultItemType.ValueType), (v.Name, v.Value, v.Type)); },
            v => { Assert.Equal(("Program", "O1000", UdpParserResultItemType.Other), (v.Name, v.Value, v.Type)); },
            v => { Assert.Equal(("Tool", "null", UdpParserResultItemType.Null), (v.Name, v.Value, v.Type)); },
            v => { Assert.Equal(("Spindle", "System.InvalidOperationException: read failed", UdpParserResultItemType.Exception), (v.Name, v.Value, v.Type)); });
    }

    [Fact]
    public void RejectsADatagramWithoutTheSignatures()
    {
        var datagram = Datagram(Guid.NewGuid(), DateTime.UtcNow, 0x11111111, ("Feedrate", 1.0));
        Assert.Throws<InvalidOperationException>(() => UdpParser.Parse(datagram));
    }
}
