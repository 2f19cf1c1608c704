/*
 * Request body for creating a job spread over several work centers. Only the production type is
 * required, and WorkCenters defaults to an empty array. Each work center entry must give its id,
 * start date, end date and quantity.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class JobCreationWithWorkCentersRequest
    {
        public string? Name { get; set; }
        public required ProductionType ProductionType { get; set; }
        public long? ProductVersionId { get; set; }
        public long? TechnologyStageId { get; set; }
        public string? Comment { get; set; }
        public JobCreationWorkCenterModel[] WorkCenters { get; set; } = Array.Empty<JobCreationWorkCenterModel>();
    }

    public class JobCreationWorkCenterModel
    {
        public required long Id { get; set; }
        public required DateTimeOffset StartDate { get; set; }
        public required DateTimeOffset EndDate { get; set; }
        public required decimal Quantity { get; set; }
    }
}
