/*
 * Wraps one RabbitMQ connection, the single channel built on it, and the exchange, queue and
 * routing key that channel uses. A constructor opens the connection. OpenConnection must be called
 * after the three names are set, to create the channel and declare and bind that topology. The
 * consumer and producer use Model for every publish, consume and acknowledgement.
 */
using System;
using RabbitMQ.Client;

namespace DORSANEX.Core.MessageQueues.RabbitMQ
{
    public class RabbitMQConnection : IDisposable
    {
        public IConnection Connection { get; }

        /// <summary>
        /// Holds the current channel, which each OpenConnection call replaces.
        /// </summary>
        public IModel Model { get; set; }

        public string ExchangeName { get; set; }

        public string QueueName { get; set; }

        public string RoutingKey { get; set; }

        public RabbitMQConnection(Uri uri)
        {
            var connectionFactory = new ConnectionFactory()
            {
                Uri = uri
            };

            Connection = connectionFactory.CreateConnection();
        }

        public RabbitMQConnection(string hostName, string userName, string password, string virtualHost)
        {
            var connectionFactory = new ConnectionFactory();

            // Blank or whitespace-only arguments are skipped, so the factory's own defaults stay
            // in place for those settings.
            if (!string.IsNullOrWhiteSpace(userName))
            {
                connectionFactory.UserName = userName;
            }

            if (!string.IsNullOrWhiteSpace(password))
            {
                connectionFactory.Password = password;
            }

            if (!string.IsNullOrWhiteSpace(virtualHost))
            {
                connectionFactory.VirtualHost = virtualHost;
            }

            if (!string.IsNullOrWhiteSpace(hostName))
            {
                // The value is parsed as an AMQP endpoint, so it may carry a port after the host
                // name.
                connectionFactory.Endpoint = AmqpTcpEndpoint.Parse(hostName);
            }

            Connection = connectionFactory.CreateConnection();
        }

        public RabbitMQConnection(string hostName) : this(hostName, null, null)
        {

        }

        public RabbitMQConnection(string hostName, string userName, string password) : this(hostName, userName, password, null)
        {

        }

        public RabbitMQConnection(ConnectionFactory connectionFactory)
        {
            Connection = connectionFactory.CreateConnection();
        }

        public void OpenConnection()
        {
            // Closing the previous channel first stops a reopen from leaving the old channel open
            // on the same connection.
            Model?.Close();

            Model = Connection.CreateModel();

            // Declarations run again on every open. A direct exchange routes a message only to
            // queues bound with exactly its routing key.
            Model.ExchangeDeclare(ExchangeName, type: "direct");

            // The queue is not durable, so it is not kept across a broker restart. It is neither
            // exclusive nor auto-deleted, so it outlives this channel.
            Model.QueueDeclare(QueueName, durable: false, exclusive: false, autoDelete: false, arguments: null);
            Model.QueueBind(QueueName, ExchangeName, RoutingKey);
        }

        public void CloseConnection()
        {
            Model?.Close();

            if (Connection.IsOpen)
            {
                Connection?.Close();
            }
        }

        public void Dispose()
        {
            CloseConnection();
        }
    }
}
