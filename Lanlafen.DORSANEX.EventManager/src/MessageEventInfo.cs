/*
 * Represents one machine message, with type, code, text and category readable as named fields,
 * plus an optional end time and an identifier that sit outside the field list. Properties have
 * public setters, so instances are built by the constructor and then filled in.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.DORSANEX.EventManager
{
  [Title("title_messageEvent")]
  [EventName("Message")]
  public class MessageEventInfo : EventInfo
  {
    /// <summary>
    /// Not part of GetFields, so it can be reached only through the property.
    /// </summary>
    [Title("title_endTime")]
    public DateTimeOffset? EventEndTime { get; set; }

    [Title("title_messageIdentifier")]
    public Guid MessageIdentifier { get; set; }

    [Title("title_type")]
    [EventField("Type")]
    public MachineMessageType Type { get; set; }

    [Title("title_code")]
    [EventField("Code")]
    public string Code { get; set; }

    [Title("title_text")]
    [EventField("Text")]
    public string Text { get; set; }

    [Title("title_category")]
    [EventField("Category")]
    public string Category { get; set; }

    public override IEnumerable<string> GetFields()
      => new []
      {
        "Type",
        "Code",
        "Text",
        "Category"
      };

    public override object GetFieldValue(string fieldName)
    {
      ThrowIfInErrorState(fieldName);
      switch (fieldName)
      {
        case "Type":
          return Type;

        case "Code":
          return Code;

        case "Text":
          return Text;

        case "Category":
          return Category;

        default:
          throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field");
      }
    }

    public MessageEventInfo(Guid driverIdentifier, Guid driverStateIdentifier, DateTimeOffset fireTime,
      DriverDeviceClass deviceClass, int number, string? error = null)
      : base(driverIdentifier, driverStateIdentifier, EventInfoType.Message, "Message", deviceClass, number,
        fireTime, error)
    {
      // A fresh Guid is made for each instance, so two objects holding identical message content
      // still carry different identifiers. The helper maps the field name "Message" to this
      // property.
      MessageIdentifier = Guid.NewGuid();
    }
  }
}
