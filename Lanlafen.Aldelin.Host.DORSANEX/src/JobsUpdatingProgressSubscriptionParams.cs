namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на обновление данных о процессе выполнения задания.
    /// </summary>
    public class JobsUpdatingProgressSubscriptionParams : SignalRSubscriptionParams
    {
        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // All instances compare equal, so this type acts as one shared key.
            return obj is JobsUpdatingProgressSubscriptionParams;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The hash is derived from the type name, which is the same for every instance and so
            // is consistent with Equals.
            return this.GetType().Name.GetHashCode();
        }
    }
}
