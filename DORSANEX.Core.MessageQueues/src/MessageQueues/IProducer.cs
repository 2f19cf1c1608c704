/*
 * Contract for sending any object as a message body.
 */
namespace DORSANEX.Core.MessageQueues.MessageQueues
{
    public interface IProducer
    {
        void SendMessage<T>(T body);
    }
}
