/*
 * A settable struct form of the publish settings. The static Empty holds a default value in which
 * every setting is null.
 */
using DORSANEX.Core.Settings.Model;

namespace DORSANEX.Core.ImportExport;

public struct RabbitPublishSettings : IRabbitMQPublishSettings
{
    public static RabbitPublishSettings Empty = new ();
    public IStringSetting HostName { get; set; }
    public IStringSetting ExchangeName { get; set; }
    public IStringSetting RoutingKey { get; set; }
    public IStringSetting UserName { get; set; }
    public IPasswordSetting Password { get; set; }
    public IBooleanSetting IsPersistent { get; set; }
}
