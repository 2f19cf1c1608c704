namespace Lanlafen.DORSANEX.Host.Contracts
{
    /// <summary>
    /// DTO for a job component reservation.
    /// </summary>
    public class JobComponentReservationDto
    {
        /// <summary>
        /// Unique identifier.
        /// </summary>
        public required long Id { get; set; }

        /// <summary>
        /// Id and name are both required, so a reservation always carries a display name without a
        /// further lookup.
        /// </summary>
        public required long ComponentId { get; set; }

        public required string ComponentName { get; set; }

        /// <summary>
        /// Nomination of reservate batch.
        /// </summary>
        public string Batch { get; set; }

        /// <summary>
        /// The batch is optional, while the quantity must always be set.
        /// </summary>
        public required decimal Quantity { get; set; }

        public MeasureUnitBaseModel MeasureUnit { get; set; }
    }
}
