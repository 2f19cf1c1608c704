/*
 * Records a production confirmation for a job: the confirmed quantity, each consumed component
 * with its product code, batch and quantity, and a comment. These sit on top of the job snapshot,
 * user SID and time that the base payload takes from the Job entity.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ComponentProductDto
    {
        public string ProductCode { get; set; }
    }

    public class ComponentConsumptionDto
    {
        public ComponentProductDto Component { get; set; }
        public string Batch { get; set; }
        public decimal Quantity { get; set; }
    }

    public class JobProductionConfirmedActionDto : JobActionBaseDto
    {
        public Quantity Quantity { get; }
        public ComponentConsumptionDto[] ComponentConsumptions { get; }
        public string Comment { get; }

        public JobProductionConfirmedActionDto(Job job, Quantity quantity, ComponentConsumptionDto[] componentConsumptions, string comment, string userSid, DateTimeOffset timestamp)
            : base(job, userSid, timestamp)
        {
            Quantity = quantity;
            ComponentConsumptions = componentConsumptions;
            Comment = comment;
        }
    }
}
