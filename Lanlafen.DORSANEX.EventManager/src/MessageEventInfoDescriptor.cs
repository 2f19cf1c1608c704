/*
 * Describes the Message event with four fields in the order Type, Code, Text and Category. Type
 * uses MachineMessageType from the imported Contracts namespace, and the other three are strings.
 * Each state field name matches its property name.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.EventManager
{
  public sealed class MessageEventInfoDescriptor : EventInfoDescriptor
  {
    /// <summary>
    /// The order of these arguments becomes the order of Fields.
    /// </summary>
    public MessageEventInfoDescriptor()
      : base("Message", "Message", EventInfoType.Message, EventInfoProviderType.ByServerStateName, typeof(MessageEventInfo),
      new MessageEventInfoTypeFieldDescriptor(),
      new MessageEventInfoCodeFieldDescriptor(),
      new MessageEventInfoTextFieldDescriptor(),
      new MessageEventInfoCategoryFieldDescriptor())
    {
    }
  }

  public sealed class MessageEventInfoTypeFieldDescriptor : EventInfoFieldDescriptor
  {
    /// <summary>
    /// Through nameof, Name is "Type"; this refers to the payload property and differs from the
    /// descriptor's own Type property.
    /// </summary>
    public MessageEventInfoTypeFieldDescriptor() : base(nameof(MessageEventInfo.Type),
      "Type",
      typeof(MachineMessageType))
    {
    }
  }

  public sealed class MessageEventInfoCodeFieldDescriptor : EventInfoFieldDescriptor
  {
    public MessageEventInfoCodeFieldDescriptor() : base(nameof(MessageEventInfo.Code),
      "Code",
      typeof(string))
    {
    }
  }

  public sealed class MessageEventInfoTextFieldDescriptor : EventInfoFieldDescriptor
  {
    public MessageEventInfoTextFieldDescriptor() : base(nameof(MessageEventInfo.Text),
      "Text",
      typeof(string))
    {
    }
  }

  public sealed class MessageEventInfoCategoryFieldDescriptor : EventInfoFieldDescriptor
  {
    public MessageEventInfoCategoryFieldDescriptor() : base(nameof(MessageEventInfo.Category),
      "Category",
      typeof(string))
    {
    }
  }
}
