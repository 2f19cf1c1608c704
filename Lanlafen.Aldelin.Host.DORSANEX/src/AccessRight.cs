namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// The permissions the controllers demand, under the names of the rights they grant; each is one
    /// of the <see cref="DORSANEXPermission"/> identifiers.
    /// </summary>
    public static class AccessRight
    {
        /// <summary>
        /// Editing schedules and the structural units' schedule templates.
        /// </summary>
        public const string ScheduleEdit = DORSANEXPermission.ManageSchedule;

        /// <summary>
        /// Managing the reasons for suspending or skipping an operation, a reference book.
        /// </summary>
        public const string SuspendSkippingOperationReasonManage = DORSANEXPermission.ManageReferenceBooks;
    }
}
