/*
 * Settings a publisher reads to connect to a RabbitMQ broker and publish, covering host,
 * credentials, exchange, routing key and the persistence flag.
 */
using DORSANEX.Core.Settings.Model;

namespace DORSANEX.Core.ImportExport;

public interface IRabbitMQPublishSettings
{
  IStringSetting HostName { get; }
  IStringSetting UserName { get; }
  IPasswordSetting Password { get; }
  IStringSetting ExchangeName { get; }
  IStringSetting RoutingKey { get; }
  IBooleanSetting IsPersistent { get; }
}
