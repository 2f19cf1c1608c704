/*
 * Connects to RabbitMQ when constructed, checks that the queue exists and starts a consumer with
 * manual acknowledgement. Messages are exposed through DataSource, Confirm acknowledges them, and
 * Dispose closes the channel and then the connection.
 */
using RabbitMQ.Client;
using System;
using RabbitMQ.Client.Events;

namespace DORSANEX.Core.ImportExport;

public class RabbitSubscriber : IDisposable
{
  private readonly IConnection connection;
  private readonly IModel model;

  public IObservable<RabbitMessage> DataSource { get; }

  /// <summary>
  /// With multiple set to true, this acknowledges this delivery and every earlier unacknowledged
  /// delivery on the channel.
  /// </summary>
  public void Confirm(ulong deliveryTag)
    => model.BasicAck(deliveryTag, true);

  public void Dispose()
  {
    model?.Dispose();
    connection?.Dispose();
  }

  public RabbitSubscriber(RabbitSubscribeSettings settings)
  {
    var factory = new ConnectionFactory() {
      Endpoint = AmqpTcpEndpoint.Parse(settings.HostName),
      UserName = settings.UserName,
      Password = settings.Password,
    };
    connection = factory.CreateConnection();
    // If any step after connecting fails, Dispose releases whatever was opened before the
    // exception is rethrown.
    try
    {
      model = connection.CreateModel();
      var ok = model.QueueDeclarePassive(settings.QueueName);
      var consumer = new RabbitConsumer(model);
      model.BasicConsume(ok.QueueName, false, consumer);
      this.DataSource = consumer;
    }
    catch
    {
      Dispose();
      throw;
    }
  }
}
