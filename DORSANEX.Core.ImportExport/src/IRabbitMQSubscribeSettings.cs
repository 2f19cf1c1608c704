/*
 * Settings for connecting to a RabbitMQ broker and consuming from one named queue.
 */
using DORSANEX.Core.Settings.Model;

namespace DORSANEX.Core.ImportExport;

public interface IRabbitMQSubscribeSettings
{
  IStringSetting HostName { get; }
  IStringSetting UserName { get; }
  IPasswordSetting Password { get; }
  IStringSetting QueueName { get; }
}
