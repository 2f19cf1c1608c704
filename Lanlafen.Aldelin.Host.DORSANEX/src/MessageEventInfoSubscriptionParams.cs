/*
 * Identifies a subscription to equipment message events by base params, driver identifier and
 * channel.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на информацию о сообщениях оборудования.
    /// </summary>
    public class MessageEventInfoSubscriptionParams : EventInfoBaseSubscriptionParams
    {
        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // Fails for null or any other type before the base call runs.
            return obj is MessageEventInfoSubscriptionParams paramsObj &&
                base.Equals(obj) &&
                this.DriverIdentifier == paramsObj.DriverIdentifier &&
                this.Channel == paramsObj.Channel;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Combines the same three parts Equals compares, so equal instances share a hash code.
            int hashCode = -2026084204;
            hashCode = hashCode * -1521134295 + base.GetHashCode();
            hashCode = hashCode * -1521134295 + this.DriverIdentifier.GetHashCode();
            hashCode = hashCode * -1521134295 + this.Channel.GetHashCode();

            return hashCode;
        }
    }
}
