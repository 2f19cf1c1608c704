/*
 * Exposes a read-only channel number for records bound to channels.
 */
#region


#endregion

namespace DORSANEX.Adapter.Dto.Contracts
{
    public interface IChannelOwner
    {
        int Channel { get; }
    }
}
