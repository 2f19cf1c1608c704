/*
 * Listens on a RabbitMQ queue, turns each delivery's UTF-8 JSON body into TModel and raises it
 * through ReceiveMessage, writing progress and errors to Logging. Every constructor opens the
 * channel and builds the consumer, but deliveries begin only once StartListen registers the
 * consumer with BasicConsume. Acknowledgement is manual: a message is acked only after the
 * ReceiveMessage handlers return, and is otherwise nacked without requeue. StopListen closes the
 * channel, so a later StartListen takes the reopen path and rebuilds the consumer.
 */
using System;
using System.Text;
using DORSANEX.Core.MessageQueues.MessageQueues;
using Newtonsoft.Json;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;

namespace DORSANEX.Core.MessageQueues.RabbitMQ
{
    public class RabbitMQConsumer<TModel> : IConsumer<TModel>
    {
        public event EventHandler<TModel> ReceiveMessage;
        public event EventHandler<string> Logging;
        public bool IsStarted { get; set; }

        private readonly RabbitMQConnection connection;
        private EventingBasicConsumer consumer;

        /// <summary>
        /// queueName serves as exchange, queue and routing key. With "orders", a direct exchange
        /// "orders" is bound to queue "orders" by key "orders".
        /// </summary>
        public RabbitMQConsumer(string hostName, string queueName)
        {
            connection = new RabbitMQConnection(hostName)
            {
                QueueName = queueName,
                ExchangeName = queueName,
                RoutingKey = queueName
            };
            connection.OpenConnection();
            InitConsumer();
        }

        public RabbitMQConsumer(string hostName, string userName, string password, string queueName)
        {
            connection = new RabbitMQConnection(hostName, userName, password)
            {
                QueueName = queueName,
                ExchangeName = queueName,
                RoutingKey = queueName
            };
            connection.OpenConnection();
            InitConsumer();
        }

        public RabbitMQConsumer(string hostName, string userName, string password, string virtualHost, string queueName)
        {
            connection = new RabbitMQConnection(hostName, userName, password, virtualHost)
            {
                QueueName = queueName,
                ExchangeName = queueName,
                RoutingKey = queueName
            };
            connection.OpenConnection();
            InitConsumer();
        }

        public RabbitMQConsumer(Uri connectionString, string queueName)
        {
            connection = new RabbitMQConnection(connectionString)
            {
                QueueName = queueName,
                ExchangeName = queueName,
                RoutingKey = queueName
            };
            connection.OpenConnection();
            InitConsumer();
        }

        /// <summary>
        /// The given connection must already have its exchange, queue and routing key set, because
        /// they are declared and bound here as they stand.
        /// </summary>
        public RabbitMQConsumer(RabbitMQConnection rabbitMQConnection)
        {
            connection = rabbitMQConnection;
            connection.OpenConnection();
            InitConsumer();
        }

        /// <summary>
        /// Builds a fresh consumer on the current channel. It has to run again whenever
        /// OpenConnection replaces Model, because the consumer is built on one particular channel.
        /// </summary>
        private void InitConsumer()
        {
            consumer = new EventingBasicConsumer(connection.Model);
            consumer.Received += (ch, ea) =>
            {
                var body = ea.Body.ToArray();
                // Decoding as UTF-8 matches the bytes RabbitMQProducer publishes.
                var message = Encoding.UTF8.GetString(body);
                // Malformed JSON is logged and nacked without requeue, like a handler failure.
                TModel model;
                try
                {
                    model = JsonConvert.DeserializeObject<TModel>(message);
                }
                catch (Exception ex)
                {
                    Logging?.Invoke(this, ex.ToString());
                    // The first false limits the nack to this single delivery tag.
                    connection.Model.BasicNack(ea.DeliveryTag, false, false);
                    return;
                }

                Logging?.Invoke(this, "RabbitMQ Receive. Body of message: " + message);

                try
                {
                    // Invoking runs each subscribed handler in turn. The ack is reached only if
                    // none throws, and with no subscribers the message is acked and gone.
                    ReceiveMessage?.Invoke(this, model);
                    connection.Model.BasicAck(ea.DeliveryTag, false);
                }
                catch (Exception ex)
                {
                    Logging?.Invoke(this, ex.ToString());
                    // A handler failure drops the message instead of putting it back on the queue,
                    // so a failing message is not delivered again.
                    connection.Model.BasicNack(ea.DeliveryTag, false, false);
                }
            };
        }

        public void StartListen()
        {
            IsStarted = true;

            // This reopens the channel and rebinds the consumer when the connection or its
            // channel is down.
            if (!connection.Connection.IsOpen || !connection.Model.IsOpen)
            {
                connection.OpenConnection();
                InitConsumer();
            }

            if (consumer == null)
            {
                throw new Exception("EventingBasicConsumer not created;");
            }

            // Setting autoAck to false leaves every ack and nack to the Received handler built in
            // InitConsumer.
            connection.Model.BasicConsume(connection.QueueName, autoAck: false, consumer);

            Logging?.Invoke(this, typeof(RabbitMQConsumer<TModel>).FullName + "> started listen");
        }

        public void StopListen()
        {
            // Closing the channel ends delivery to its consumer until StartListen reopens it.
            connection?.Model?.Close();

            IsStarted = false;
        }

        public void Dispose()
        {
            StopListen();


            // This closes the connection whether it was created here or passed in.
            connection.Dispose();
        }
    }
}
