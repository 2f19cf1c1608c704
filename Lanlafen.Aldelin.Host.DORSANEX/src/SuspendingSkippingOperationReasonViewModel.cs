namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Представление модели причины остановки и пропуска операции.
    /// </summary>
    public class SuspendingSkippingOperationReasonViewModel : SuspendingSkippingOperationReasonBaseViewModel, IExtraFieldsModel
    {
        /// <inheritdoc/>
        public Dictionary<string, object> ExtraFields { get; set; } = new Dictionary<string, object>();
    }
}
