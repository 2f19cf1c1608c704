namespace DORSANEX.Adapter.Dto.Contracts
{
    /// <summary>
    /// Exposes the key of the server event a record came from: driver, event and channel.
    /// </summary>
    public interface IServerEventKeyOwner : IDriverOwner, IEventIdOwner, IChannelOwner
    {
    }
}
