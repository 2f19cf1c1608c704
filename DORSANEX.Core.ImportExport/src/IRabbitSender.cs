/*
 * Contract that publishes byte or string payloads using the given publish settings.
 */
namespace DORSANEX.Core.ImportExport;

public interface IRabbitSender
{
  void Send(IRabbitMQPublishSettings settings, byte[] data);
  void Send(IRabbitMQPublishSettings settings, string data);
}
