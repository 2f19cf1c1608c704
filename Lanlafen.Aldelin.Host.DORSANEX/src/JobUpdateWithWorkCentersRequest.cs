/*
 * Request body for updating a job spread over work centers. It has the creation request's fields
 * plus document links and component reservations. All three arrays default to empty, and only
 * ProductionType is required.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class JobUpdateWithWorkCentersRequest
    {
        public string? Name { get; set; }
        public required ProductionType ProductionType { get; set; }
        public long? ProductVersionId { get; set; }
        public long? TechnologyStageId { get; set; }
        public string? Comment { get; set; }
        public JobDocumentLinkDto[] DocumentLinks { get; set; } = Array.Empty<JobDocumentLinkDto>();
        public JobComponentReservationDto[] ReservedComponents { get; set; } = Array.Empty<JobComponentReservationDto>();
        public JobCreationWorkCenterModel[] WorkCenters { get; set; } = Array.Empty<JobCreationWorkCenterModel>();
    }
}
