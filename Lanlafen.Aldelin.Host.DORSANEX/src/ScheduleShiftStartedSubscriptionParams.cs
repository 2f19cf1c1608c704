namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на начало исполнении расписания(т.е с какого-то момент выбран рабочий центр и мы начинаем смотреть его смены).
    /// </summary>
    public class ScheduleShiftStartedSubscriptionParams : SignalRSubscriptionParams
    {
        /// <summary>
        /// Идентификатор рабочего центра.
        /// </summary>
        public long WorkCenterId { get; set; }

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // Only WorkCenterId is compared. UserSid is ignored.
            return obj is ScheduleShiftStartedSubscriptionParams paramsObject
                && WorkCenterId == paramsObject.WorkCenterId;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The hash is the WorkCenterId hash, consistent with Equals.
            return this.WorkCenterId.GetHashCode();
        }
    }
}
