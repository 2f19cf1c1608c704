/*
 * Holds connection settings for one queue. The type parameter only ties these settings to a
 * message type.
 */
namespace DORSANEX.Audit.Options
{
    public class RabbitMqOptions<T>  
    {
        public string QueueName { get; set; }
        public string Host { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
