/*
 * Describes the Messages event, whose payload type is MessageEventInfos, with no field
 * descriptors.
 */
namespace Lanlafen.DORSANEX.EventManager
{
  public sealed class MessagesEventInfoDescriptor : EventInfoDescriptor
  {
    public MessagesEventInfoDescriptor()
      : base("Messages", "Messages", EventInfoType.Messages, EventInfoProviderType.ByServerStateName, typeof(MessageEventInfos))
    {
    }
  }
}
