namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Snapshot of the filtration switches. When a switch is off, machines are offered every reason
    /// of that type, whatever the units' lists say.
    /// </summary>
    public class AvailableReasonSystemSettings
    {
        public bool DowntimeReasonFiltration { get; }

        public bool OvertimeReasonFiltration { get;  }

        public bool OperationRunSuspendReasonFiltration { get;  }

        public bool UnderproductionReasonFiltration { get;  }

        /// <summary>
        /// Values are read once at construction, so a later change in DorsanexSettings is not seen by an
        /// existing instance.
        /// </summary>
        public AvailableReasonSystemSettings(DorsanexSettings dorsanexSettings)
        {
            DowntimeReasonFiltration = dorsanexSettings.DowntimeReasonFiltration.Value;
            OvertimeReasonFiltration = dorsanexSettings.OvertimeReasonFiltration.Value;
            OperationRunSuspendReasonFiltration = dorsanexSettings.OperationRunSuspendReasonFiltration.Value;
            UnderproductionReasonFiltration = dorsanexSettings.UnderproductionReasonFiltration.Value;
        }
    }
}
