/*
 * Production-specific part of a job edit form. Only Order is required; every other member is
 * optional.
 */
using System;

namespace Lanlafen.DORSANEX.Host.Contracts
{
    public class ProductionJobEditModel
    {
        public required string Order { get; set; }

        public string Lot { get; set; }

        public long? ProductVersionId { get; set; }

        public string ProductVersionName { get; set; }


        public MeasureUnitBaseModel MeasureUnit { get; set; }


        /// <summary>
        /// Decimal, so fractional quantities are allowed.
        /// </summary>
        public decimal Count { get; set; }


        /// <summary>
        /// The pool id and the position in that pool are both nullable and are kept together.
        /// </summary>
        public long? JobPoolId { get; set; }

        public int? JobPoolOrder { get; set; }


        public DateTimeOffset? StartNotEarlierThan { get; set; }

        public DateTimeOffset? EndNotLaterThan { get; set; }
    }
}
