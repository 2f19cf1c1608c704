using Lanlafen.DORSANEX.Host.Contracts;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Orm;
using System;
using System.Collections.Generic;
using DORSANEX.Core.Security;
using System.Linq;
using System.Text.Json;
using DORSANEX.Core;
using Lanlafen.Core;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.RealtimeContext;
using DORSANEX.Core.Services;
using DORSANEX.Core.Localization;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Route("api/[controller]")]
    [Authorize]
    public class OperatorV5JobController(
        IJobService jobService,
        IJobOperationRunService operationRunService,
        MediaInfoMapper mediaInfoMapper,
        Security.ISecurityService securityService,
        MediaService mediaService,
        IDowntimeReasonService downtimeReasonService,
        JobMapper jobDtoMapper,
        ControlProgramDataService controlProgramDataService,
        IProgramCompareService programComparerService,
        IEquipmentStaffService equipmentStaffService,
        IDateTimeOffsetProvider timeProvider,
        ILocalizationService<CommonResources> localizer,
        ICurrentUserProvider currentUserProvider) : Controller
    {
#pragma warning disable CS0618
        [Obsolete("Use JobsController")]
        [HttpGet("getJobsUpdatingProgress")]
        public JobsUpdatingProgress GetJobsUpdateProgress()
        {
            return jobService.GetJobsUpdatingProgress();
        }
#pragma warning restore CS0618

        /// <summary>
        /// Проверяет доступность оборудования для текущего сотрудника.
        /// </summary>
        /// <param name="equipmentId">Id оборудования.</param>
        private void CheckAvaliableEquipment(long equipmentId)
        {
            // Resolves the caller's SID and lets the staff service judge whether that staff member
            // may use the equipment. Of the shown actions, only GetJobs runs this check.
            var userSid = currentUserProvider.GetCurrentUserSid();

            equipmentStaffService.EnsureEquipmentIsAvailableForStaff(equipmentId, userSid);
        }

        [Demand("B853B8C6-C0AD-4A65-BF31-998A0EEB93E9")]
        [HttpGet("getDowntimeReasonsForEquipment/{equipmentId}")]
        public ActionResult GetDowntimeReasonsForEquipment(long equipmentId)
        {
            // The single id is wrapped in a one-element array because the service takes a set of
            // equipment ids; the result goes back as 200 OK.
            return this.Ok(downtimeReasonService.GetAllowedDowntimeReasons(new[] { equipmentId }, false, true, true));
        }

        [Demand("B853B8C6-C0AD-4A65-BF31-998A0EEB93E9", "F8F33864-0BBB-471A-8536-0811232B8D7D", "F9DEA333-1D8D-408C-B853-548EBF649D56", "71921D66-1993-443B-947E-142182C18C0F")]
        [HttpGet("hasMediaFiles/{jobId}")]
        public bool HasMediaFiles(long jobId)
        {
            var job = Lanlafen.Orm.Query.SingleOrDefault<Job>(jobId); 
            // An unknown job id yields false, the same answer as a job without media, so callers
            // cannot tell the two apart.
            if(job == null)
            {
                return false;
            }
            return job.HasMedia();
        }

        [Demand("B853B8C6-C0AD-4A65-BF31-998A0EEB93E9", "F8F33864-0BBB-471A-8536-0811232B8D7D")]
        [HttpGet("operationHasMediaFiles/{technologyOperationId}")]
        public bool OperationHasMediaFiles(long technologyOperationId)
        {
            var technologyOperation = Lanlafen.Orm.Query.SingleOrDefault<TechnologyOperation>(technologyOperationId);
            if (technologyOperation == null)
            {
                return false;
            }
            return technologyOperation.MediaFiles.Any();
        }

#pragma warning disable CS0618

        [Obsolete("Use JobsController")]
        [Demand("B853B8C6-C0AD-4A65-BF31-998A0EEB93E9", "F8F33864-0BBB-471A-8536-0811232B8D7D")]
        [HttpGet("getMediaInfosForOrder/{orderId}")]
        public MediaInfoDto[] GetMediaInfosForOrder(long orderId)
        {
            var mediaFiles = new List<MediaFile>();
            // The route value orderId is looked up as a Job id.
            var job = Lanlafen.Orm.Query.SingleOrDefault<Job>(orderId);
            // When HasMedia is false, the method returns before stage, version and operation media
            // or document links are read, so none of these are returned either.
            if(job == null || !job.HasMedia())
            {
                return Array.Empty<MediaInfoDto>(); // No media for job
            }           

            mediaFiles.AddRange(job.MediaFiles.ToArray()); // Media from Job
            // Without a technology stage, only the job's own media and its documents are returned.
            if(job.TechnologyStage != null)
            {
                var technologyStage = job.TechnologyStage;
                mediaFiles.AddRange(technologyStage.TechnologyVersion.MediaFiles); // Media from product Version
                mediaFiles.AddRange(technologyStage.MediaFiles.ToArray()); // Media from TechnologyStage
                // SelectMany flattens the media of every stage operation. AddRange does not remove
                // duplicates, so a file linked at several levels appears once per level.
                mediaFiles.AddRange(technologyStage.Operations.SelectMany(x => x.MediaFiles).ToArray()); // Media from TechnologyOperations
            }

            var mediaInfos = mediaInfoMapper.Map(mediaFiles.AsQueryable()).ToArray();
            // Control-program links are left out. Media come first, then documents: 3 media and 2
            // other links give 5 entries, with the media at indices 0 to 2.
            var documents = mediaInfoMapper.Map(job.DocumentLinks.Where(x => x.DocumentType != DocumentLinkType.ControlProgram)).ToArray();
            return [.. mediaInfos, .. documents];
        }

        [Obsolete("Use JobsController")]
        [Demand("B853B8C6-C0AD-4A65-BF31-998A0EEB93E9", "F8F33864-0BBB-471A-8536-0811232B8D7D")]
        [HttpGet("getMediaInfosForOperation/{technologyOperationId}")]
        public MediaInfoDto[] GetMediaInfosForOperation(long technologyOperationId)
        {
            var technologyOperation = Lanlafen.Orm.Query.SingleOrDefault<TechnologyOperation>(technologyOperationId);

            if (technologyOperation == null)
            {
                return Array.Empty<MediaInfoDto>();
            }
            return mediaInfoMapper.Map(technologyOperation.MediaFiles).ToArray();
        }

        [Obsolete("Use JobsController")]
        [Demand("B853B8C6-C0AD-4A65-BF31-998A0EEB93E9", "F8F33864-0BBB-471A-8536-0811232B8D7D", "71921D66-1993-443B-947E-142182C18C0F", "F9DEA333-1D8D-408C-B853-548EBF649D56")]
        [HttpGet("getJobs/{workplace}/{equipmentId}")]
        public ActionResult<JobDto[]> GetJobs(Workplace workplace, long equipmentId)
        {
            // Availability is checked before any job data is loaded.
            CheckAvaliableEquipment(equipmentId);

            var userSid = currentUserProvider.GetCurrentUserSid();
            // Workplace.Operator selects the operator role's load period, and every other value
            // selects the foreman period. The window is computed from the injected provider's
            // current time.
            var period = jobService.GetJobsLoadPeriodHours(workplace == Workplace.Operator ? EquipmentStaffRole.Operator : EquipmentStaffRole.Foreman, timeProvider.Now);
            // Only jobs for this one equipment between period.start and period.end are fetched,
            // then mapped together with the caller's SID.
            return jobDtoMapper.Map(jobService.GetCurrentForEquipment([equipmentId], period.start, period.end), userSid);          
        }

        [Demand("B853B8C6-C0AD-4A65-BF31-998A0EEB93E9", "F8F33864-0BBB-471A-8536-0811232B8D7D")]
        [HttpGet("getTechnologyOperationRun/{technologyOperationRunId}")]
        public ActionResult<TechnologyOperationRunDto> GetTechnologyOperationRun(long technologyOperationRunId, [FromServices] JobTechnologyOperationRunMapper runMapper)
        {
            // The query result goes to the mapper unchanged; handling of an unknown id is left to
            // runMapper.Map. The mapper is resolved per request through FromServices.
            var job = Lanlafen.Orm.Query.SingleOrDefault<JobOperationRun>(technologyOperationRunId);
            return runMapper.Map(job);
        }

        [Obsolete("Use JobsController")]
        [Demand("B853B8C6-C0AD-4A65-BF31-998A0EEB93E9", "F8F33864-0BBB-471A-8536-0811232B8D7D")]
        [HttpGet("getInputFields/{technologyOperationRunId}")]
        public ActionResult<DataInputDto> GetInputFields(long technologyOperationRunId, [FromServices] JobTechnologyOperationRunMapper runMapper)
        {
            var run = Lanlafen.Orm.Query.SingleOrDefault<DataInputJobTechnologyOperationRun>(technologyOperationRunId);
          
            return runMapper.MapInputFields(run);
        }

        [Obsolete("Use JobsController")]
        [Demand("B853B8C6-C0AD-4A65-BF31-998A0EEB93E9", "F8F33864-0BBB-471A-8536-0811232B8D7D")]
        [HttpGet("getNcProgramOperationRun/{technologyOperationRunId}")]
        public ActionResult<ControlProgramOperationRunDto> GetNcProgramOperationRun(long technologyOperationRunId, [FromServices] JobTechnologyOperationRunMapper runMapper)
        {
            // Unlike the other run endpoints, this one leaves loading by id to the mapper.
            return runMapper.GetNcProgramOperationRun(technologyOperationRunId);
        }

        [Obsolete("Use JobsController")]
        [Demand("B853B8C6-C0AD-4A65-BF31-998A0EEB93E9")]
        [HttpPost("saveOperationData/{operationRunId}")]
        public void SaveOperationData(long operationRunId, [FromBody] DataInputItemDto[] items)
        {
            var userSid = currentUserProvider.GetCurrentUserSid();
            // Items become an id-to-value map with the values boxed to object. ToDictionary throws
            // if two items share an Id or if the body is null.
            var dtoValues = items.ToDictionary(x => x.Id, x => (object)x.Value);

            // The save carries the caller's SID and the provider's current time; the action
            // returns no body.
            operationRunService.SetOperationData(operationRunId, dtoValues, userSid, timeProvider.Now);
        }
#pragma warning restore CS0618
    }
}
