/*
 * Wraps one queue's RabbitMQ settings, which start out non-null.
 */
using DORSANEX.Core.DO;

namespace DORSANEX.Audit.Options
{
    public class ConsumerOptions<T>
    {
        public RabbitMqOptions<T> RabbitMq { get; set; } = new RabbitMqOptions<T>();
    }
}
