using DORSANEX.Core.Settings.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Connection settings for publishing audit records to a RabbitMQ queue.
    /// </summary>
    public interface IRabbitMqAuditSettings : IDisablableAuditSettings
    {
        /// <summary>
        /// Setting that turns publishing to the queue on or off.
        /// </summary>
        IBooleanSetting IsEnabled { get; }

        IStringSetting HostName { get; }

        IStringSetting UserName { get; }

        IPasswordSetting Password { get; }

        IStringSetting QueueName { get; }
    }
}
