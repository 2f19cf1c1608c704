namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Ответ на сохранение периода сигнала.
    /// </summary>
    public sealed class SignalTimePeriodSaveResponse
    {
        /// <summary>
        /// Идентификатор записи
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Текст сообщаения после сохранения записи.
        /// </summary>
        public string Text { get; set; }
    }

}
