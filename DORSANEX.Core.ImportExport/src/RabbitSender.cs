/*
 * Publishes a message to a RabbitMQ exchange. Every Send opens and closes its own connection and
 * channel, built from the settings' current values. String data is UTF-8 encoded first.
 */
using System.Text;
using DORSANEX.Core.Localization;
using RabbitMQ.Client;

namespace DORSANEX.Core.ImportExport;

public class RabbitSender : IRabbitSender
{
  public void Send(IRabbitMQPublishSettings settings, byte[] data)
  {
    var factory = new ConnectionFactory {
      Endpoint = AmqpTcpEndpoint.Parse(settings.HostName.Value),
      UserName = settings.UserName.Value,
      Password = settings.Password.Value,
    };
    using var connection = factory.CreateConnection();
    using var channel = connection.CreateModel();
    // A passive declare throws when the exchange is missing, so Send never creates an exchange.
    channel.ExchangeDeclarePassive(settings.ExchangeName.Value);

    var properties = channel.CreateBasicProperties();
    properties.Persistent = settings.IsPersistent.Value;

    channel.BasicPublish(settings.ExchangeName.Value, settings.RoutingKey.Value, false, properties, data);
  }

  public void Send(IRabbitMQPublishSettings settings, string data)
  {
    var bytedata = Encoding.UTF8.GetBytes(data);
    Send(settings, bytedata);
  }
}
