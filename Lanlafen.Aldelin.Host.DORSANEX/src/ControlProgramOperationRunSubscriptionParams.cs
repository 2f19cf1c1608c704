namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на запуск контрольных программ в рамках выполнения операции.
    /// </summary>
    public class ControlProgramOperationRunSubscriptionParams : SignalRSubscriptionParams
    {
        /// <summary>
        /// Идентификатор запущенной по операции контрольной программы.
        /// </summary>
        public long TechnologyOperationRunId { get; set; }

        /// <inheritdoc/>
        public override bool Equals(object? obj) => obj is ControlProgramOperationRunSubscriptionParams paramsObj && paramsObj.TechnologyOperationRunId == TechnologyOperationRunId;

        /// <inheritdoc/>
        public override int GetHashCode() => TechnologyOperationRunId.GetHashCode();
    }
}
