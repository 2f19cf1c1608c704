namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Ответ с данными о заданиях для метода <see cref="ISignalRClient.JobChanged(JobChangedSubscriptionResponse)"/>
    /// </summary>
    public class JobChangedSubscriptionResponse
    {
        /// <summary>
        /// Возвращает или задает ID задания.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Возвращает или задает ID версии задания.
        /// </summary>
        public int VersionId { get; set; }

        /// <summary>
        /// Возвращает или задает ID рабочего центра.
        /// </summary>
        public long? WorkCenterId { get; set; }
    }
}
