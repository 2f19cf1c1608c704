namespace Lanlafen.DORSANEX.Host.Contracts
{
    /// <summary>
    /// DTO for entity <see cref="JobComponentResidue"/>.
    /// </summary>
    public class JobComponentResidueDto
    {
        /// <summary>
        /// Unique identifier.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Reserved and residue quantities are tracked apart for each component and batch, so the
        /// code that fills them defines how they relate.
        /// </summary>
        public long ComponentId { get; set; }

        /// <summary>
        /// Name of batch for current record.
        /// </summary>
        public string Batch { get; set; }

        /// <summary>
        /// Quantity of reservated component on work center.
        /// </summary>
        public decimal ReservedQuantity { get; set; }

        /// <summary>
        /// Quantity of unconsumed component by work center to relevant <see cref="JobOutput"/>
        /// </summary>
        public decimal ResidueQuantity { get; set; }
    }
}
