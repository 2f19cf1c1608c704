/*
 * Publishes objects to RabbitMQ as UTF-8 JSON through the exchange and routing key held by its
 * RabbitMQConnection. Each constructor opens the channel at once and declares and binds the
 * exchange and queue, so a message sent right after construction already has a queue to land in.
 * Unlike the consumer, nothing here reopens a closed channel.
 */
using System;
using DORSANEX.Core.MessageQueues.MessageQueues;
using Newtonsoft.Json;
using RabbitMQ.Client;

namespace DORSANEX.Core.MessageQueues.RabbitMQ
{
    public class RabbitMQProducer : IProducer, IDisposable
    {
        private readonly RabbitMQConnection connection;

        public void SendMessage<TModel>(TModel body)
        {
            // Once the channel is closed, every send fails here instead of reconnecting.
            if (!connection.Model.IsOpen)
            {
                throw new Exception("RabbitMQConnection not opened");
            }

            var message = JsonConvert.SerializeObject(body);
            var sendBytes = System.Text.Encoding.UTF8.GetBytes(message);

            // Mandatory is false and no basic properties are passed, so a message the exchange
            // cannot route is dropped by the broker without notice, and no content type or
            // persistence flag is set.
            connection.Model.BasicPublish(connection.ExchangeName, connection.RoutingKey, false, null, sendBytes);
        }

        public void Dispose()
        {
            connection?.CloseConnection();


            connection.Dispose();
        }

        /// <summary>
        /// The queue name also serves as exchange name and routing key, as in the consumer's
        /// constructors, so both sides meet on the same queue.
        /// </summary>
        public RabbitMQProducer(Uri connectionString, string queueName)
        {
            connection = new RabbitMQConnection(connectionString)
            {
                QueueName = queueName,
                ExchangeName = queueName,
                RoutingKey = queueName
            };
            connection.OpenConnection();
        }

        public RabbitMQProducer(string hostName, string queueName)
        {
            connection = new RabbitMQConnection(hostName)
            {
                QueueName = queueName,
                ExchangeName = queueName,
                RoutingKey = queueName
            };
            connection.OpenConnection();
        }

        public RabbitMQProducer(string hostName, string userName, string password, string queueName)
        {
            connection = new RabbitMQConnection(hostName, userName, password)
            {
                QueueName = queueName,
                ExchangeName = queueName,
                RoutingKey = queueName
            };
            connection.OpenConnection();

        }

        public RabbitMQProducer(string hostName, string userName, string password, string virtualHost, string queueName)
        {
            connection = new RabbitMQConnection(hostName, userName, password, virtualHost)
            {
                QueueName = queueName,
                ExchangeName = queueName,
                RoutingKey = queueName
            };
            connection.OpenConnection();
        }

        /// <summary>
        /// The passed connection is opened here, and Dispose later closes it.
        /// </summary>
        public RabbitMQProducer(RabbitMQConnection rabbitMQConnection)
        {
            connection = rabbitMQConnection;
            connection.OpenConnection();
        }
    }
}
