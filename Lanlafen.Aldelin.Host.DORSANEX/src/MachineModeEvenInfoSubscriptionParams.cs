/*
 * Keys a machine-mode event subscription on the base params plus driver identifier and channel.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на информацию о режиме оборудования.
    /// </summary>
    public class MachineModeEvenInfoSubscriptionParams : EventInfoBaseSubscriptionParams
    {
        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // The type, base comparison, driver and channel must all match, so other event-info
            // subclasses never compare equal.
            return obj is MachineModeEvenInfoSubscriptionParams paramsObj &&
                base.Equals(obj) &&
                this.DriverIdentifier == paramsObj.DriverIdentifier &&
                this.Channel == paramsObj.Channel;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Each step multiplies by the constant and adds the next part, so the order of parts
            // matters.
            int hashCode = -2026084204;
            hashCode = hashCode * -1521134295 + base.GetHashCode();
            hashCode = hashCode * -1521134295 + this.DriverIdentifier.GetHashCode();
            hashCode = hashCode * -1521134295 + this.Channel.GetHashCode();

            return hashCode;
        }
    }
}
