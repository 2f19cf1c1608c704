namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Ответ с данными об изменении показателей смены для метода <see cref="ISignalRClient.ShiftTargetChanged(ShiftTargetChangedSubscriptionResponse)"/>
    /// </summary>
    public class ShiftTargetChangedSubscriptionResponse
    {
        /// <summary>
        /// Идентификатор показателей смены.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Идентификатор пользователя.
        /// </summary>
        public long UserId { get; set; }
    }
}
