/*
 * Value snapshot of the subscribe settings; Empty is the default instance, with every string null.
 */
namespace DORSANEX.Core.ImportExport;

public struct RabbitSubscribeSettings
{
  public static RabbitSubscribeSettings Empty;

  public string HostName { get; set; }

  public string QueueName { get; set; }

  public string UserName { get; set; }

  public string Password { get; set; }
}
