/*
 * Decodes subscription datagrams into a subscription id, a timestamp and named values, and decodes
 * detection progress payloads into a contract response. Fields are read in sequence through a
 * shared offset, so their order in the datagram is fixed.
 */
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.DorsanexClient
{
  public static class UdpParser
  {
    public static UdpParserResultItem Parse(byte[] datagram)
    {
      var offset = 0;
      var guid = UdpFormatter.Deserialize<Guid>(datagram, ref offset);
      var protocolSignature = UdpFormatter.Deserialize<int>(datagram, ref offset);
      var timestamp = UdpFormatter.Deserialize<DateTime>(datagram, ref offset);
      var DorsanexSignature = UdpFormatter.Deserialize <int>(datagram,ref offset);

      // Both signature fields must equal these constants, or the datagram is rejected before any
      // item is read.
      if(protocolSignature != 0x12345678 || DorsanexSignature != 0x45678901)
        throw new InvalidOperationException("Invalid datagram format");

      var itemCount = UdpFormatter.Deserialize<int>(datagram, ref offset);
      // Rejects a negative count or one larger than the bytes left, before the values array is
      // allocated.
      if (itemCount < 0 || itemCount > datagram.Length - offset)
        throw new InvalidOperationException("Invalid datagram format");
      var result = new UdpParserResultItem {
        SubscriptionIdentifier = guid,
        TimeStamp = timestamp,
        Values = new UdpParserResultItemValue[itemCount]
      };
      for (var i = 0; i < itemCount; i++)
      {
        var name = UdpFormatter.Deserialize<string>(datagram, ref offset);
        var value = UdpFormatter.Deserialize(datagram, ref offset);
        var type = UdpParserResultItemType.Other;
        // Each value is classified. Null becomes the text "null" with type Null, an exception is
        // replaced by its message with type Exception, and value types get ValueType. Everything
        // else, such as strings, stays Other.
        if (value == null)
        {
          type = UdpParserResultItemType.Null;
          value = "null";
        }
        else
        {
          if (value is Exception resultException)
          {
            type = UdpParserResultItemType.Exception;
            value = resultException.Message;
          }
          else
          {
            if (value.GetType().IsValueType)
              type = UdpParserResultItemType.ValueType;
          }
        }

        result.Values[i] = new UdpParserResultItemValue {
          Name = name,
          Value = value,
          Type = type
        };
      }

      return result;
    }

    public static DetectEquipmentProgressResponse DetectProgressParseUdpDatagram(byte[] datagram)
    {
      return DataContractDataSerializer.Parse<DetectEquipmentProgressResponse>(datagram);
    }
  }

  public class UdpParserResultItemValue
  {
    public string Name { get; set; }
    public object Value { get; set; }
    public UdpParserResultItemType Type { get; set; }
  }

  public class UdpParserResultItem
  {
    public Guid SubscriptionIdentifier { get; set; }
    public DateTime TimeStamp { get; set; }
    public UdpParserResultItemValue[] Values { get; set; }
  }
}
