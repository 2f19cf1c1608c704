namespace Lanlafen.Aldelin.Host.DORSANEX;

    /// <summary>
    /// Used to open master registration payload.
    /// </summary>
    public class OpenMasterRegistrationsDto
    {
        /// <summary>
        /// Work centers ids.
        /// </summary>
        public long[] WorkCenterIds { get; set; }

        /// <summary>
        /// Confirm existing master on work center.
        /// </summary>
        public bool CloseExisting { get; set; }
    }
