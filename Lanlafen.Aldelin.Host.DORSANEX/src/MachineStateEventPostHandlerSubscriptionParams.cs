namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на обработку событий состояния станка после их запроса.
    /// </summary>
    public class MachineStateEventPostHandlerSubscriptionParams : SignalRSubscriptionParams
    {
        /// <inheritdoc/>
        public override int GetHashCode() => this.GetType().Name.GetHashCode();

        /// <inheritdoc/>
        public override bool Equals(object? obj) => obj is MachineStateEventPostHandlerSubscriptionParams;
    }
}
