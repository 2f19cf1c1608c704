/*
 * Records a machine message as a persisted event log entry with a code, text, category, device
 * class and an optional end time. Setting Type also sets MessageType, through the OnSetFieldValue
 * override, so the two stay in step whenever Type changes. The three indexes support lookups by
 * driver and start time, by driver and end time, and by end time alone. Both constructors call
 * Initialize and, on failure, InitializationError before rethrowing.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [Title(nameof(Resources.Strings.title_messageEvent))]
  [Index(nameof(DriverIdentifier), nameof(TimeStamp))]
  [Index(nameof(DriverIdentifier), nameof(EndTimeStamp))]
  [Index(nameof(EndTimeStamp))]
  public sealed class MessageEvent : EventLogBase, IDriverDeviceClass, IDriverDeviceNumber
  {
    [Field]
    [Title(nameof(Resources.Strings.title_reasonType))]
    public MachineMessageType Type
    {
      get { return GetFieldValue<MachineMessageType>(nameof(Type)); }
      set { SetFieldValue(nameof(Type), value); }
    }

    [Field]
    [Title(nameof(Resources.Strings.title_messageType))]
    public MessageType MessageType
    {
      get { return GetFieldValue<MessageType>(nameof(MessageType)); }
      set { SetFieldValue(nameof(MessageType), value); }
    }

    [Field]
    [Title(nameof(Resources.Strings.title_code))]
    public string Code
    {
      get { return GetFieldValue<string>(nameof(Code)); }
      set { SetFieldValue(nameof(Code), value); }
    }

    [Field]
    [Title(nameof(Resources.Strings.title_text))]
    public string Text
    {
      get { return GetFieldValue<string>(nameof(Text)); }
      set { SetFieldValue(nameof(Text), value); }
    }

    [Field]
    [Title(nameof(Resources.Strings.title_category))]
    public string Category
    {
      get { return GetFieldValue<string>(nameof(Category)); }
      set { SetFieldValue(nameof(Category), value); }
    }

    /// <summary>
    /// Nullable: null means no end time has been recorded for the message.
    /// </summary>
    [Field]
    [Title(nameof(Resources.Strings.title_endDate))]
    public DateTimeOffset? EndTimeStamp
    {
      get { return GetFieldValue<DateTimeOffset?>(nameof(EndTimeStamp)); }
      set { SetFieldValue(nameof(EndTimeStamp), value); }
    }

    [Field]
    [Title(nameof(Resources.Strings.title_class))]
    public DriverDeviceClass Class
    {
      get { return GetFieldValue<DriverDeviceClass>(nameof(Class)); }
      set { SetFieldValue(nameof(Class), value); }
    }

    protected override void OnSetFieldValue(FieldInfo field, object oldValue, object newValue)
    {
      // The base call runs first, so base handling is done before MessageType is derived.
      base.OnSetFieldValue(field, oldValue, newValue);

      // Only a write to Type is handled; writing MessageType below comes back through this method
      // with a different field name and falls through. A later direct write to MessageType stays
      // until Type is set again.
      if (field.Name == nameof(Type))
      {
        // Accident and Warning count as accidents; every other value, including any added later,
        // falls to Info.
        switch ((MachineMessageType)newValue)
        {
          case MachineMessageType.Accident:
          case MachineMessageType.Warning:
            // Example: setting Type to Warning stores MessageType.Accident.
            MessageType = MessageType.Accident;
            break;
          default:
            MessageType = MessageType.Info;
            break;
        }
      }
    }

    public MessageEvent(Guid driverIdentifier, Guid driverStateIdentifier, DateTimeOffset timeStamp)
      : base(driverIdentifier, driverStateIdentifier, timeStamp)
    {
      try
      {
        Initialize(typeof(MessageEvent));
      }
      catch (Exception exception)
      {
        InitializationError(typeof(MessageEvent), exception);
        throw;
      }
    }

    /// <summary>
    /// Private constructor that passes only the session to EventLogBase.
    /// </summary>
    private MessageEvent(Session session)
      : base(session)
    {
      try
      {
        Initialize(typeof(MessageEvent));
      }
      catch (Exception exception)
      {
        InitializationError(typeof(MessageEvent), exception);
        throw;
      }
    }
  }
}
