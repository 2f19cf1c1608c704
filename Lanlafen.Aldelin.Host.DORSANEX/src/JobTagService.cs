/*
 * Looks up, adds and removes named tags on jobs. Get reads tags straight through the ORM query,
 * while AddTag and RemoveTag load the job through the job service and fail if it does not exist.
 * Whenever AddTag or RemoveTag actually changes a job's tags, it registers a job-updated
 * notification with the current user's SID and the current time. Two shared tag descriptors are
 * also exposed as static fields.
 */
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Exceptions;
using DORSANEX.Core.Security;
using DORSANEX.Core.Services;
using System.Data;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class JobTagService : IJobTagService
    {
        /// <summary>
        /// Shared read-only descriptors for the two previous-operation states; their negative Ids
        /// are set here, not taken from stored tags.
        /// </summary>
        public static readonly JobTagDto AllPrevOperationsCompleted = new JobTagDto() { Id = -1, Name = "AllPrevOperationsCompleted", Icon = "fa fa-cube", Color = "green" };
        public static readonly JobTagDto HasUncompletedPrevOperations = new JobTagDto() { Id = -2, Name = "HasUncompletedPrevOperations", Icon = "fa fa-dropbox", Color = "red" };

        private readonly IJobService jobService;
        private readonly IJobNotificationService jobNotificationService;
        private readonly ICurrentUserProvider userProvider;
        private readonly IDateTimeOffsetProvider timeService;

        /// <summary>
        /// Turns a missing job into an EntityNotFoundException, so AddTag and RemoveTag never work
        /// on null.
        /// </summary>
        private Job GetJob(long jobId)
        {
            var job = jobService.Get(jobId);
            if (job is null)
            {
                throw new EntityNotFoundException<Job>(jobId);
            }

            return job;
        }

        public JobTagDto Get(long jobId, string tagName)
        {
            // Matches on owner id and exact name and returns null when no tag matches; if several
            // match, FirstOrDefault returns just one of them.
            return Query.All<JobTag>()
                .Where(t => t.Owner.Id == jobId && t.Name == tagName)
                .Select(t => new JobTagDto()
                    {
                        Id = t.Id,
                        Name = t.Name,
                        Icon = t.Icon,
                        Color = t.Color,
                        Text = t.Text
                    })
                .FirstOrDefault();
        }

        public long AddTag(long jobId, JobTagDto tagDto)
        {
            var job = GetJob(jobId);
            var tag = job.Tags.FirstOrDefault(t => t.Name == tagDto.Name);
            // A new tag is built only when the name is not yet on the job; an existing tag keeps
            // its icon, color and text, and its Id is returned, so repeated calls with the same
            // name add nothing.
            if (tag is null)
            {
                tag = new JobTag
                {
                    Owner = job,
                    Name = tagDto.Name,
                    Icon = tagDto.Icon,
                    Color = tagDto.Color,
                    Text = tagDto.Text ?? tagDto.Name
                };

                var currentUserLogin = userProvider.GetCurrentUserSid();
                var updateTime = timeService.Now;

                // Registered only when a tag was created, so a duplicate add sends no update.
                jobNotificationService.Register(new JobUpdatedActionDto(job, currentUserLogin, updateTime));
            }

            return tag.Id;
        }

        public void RemoveTag(long jobId, JobTagDto tagDto)
        {
            var job = GetJob(jobId);
            var tag = job.Tags.FirstOrDefault(t => t.Name == tagDto.Name);
            // Removing a tag name the job does not have does nothing and sends no notification.
            if (tag is not null)
            {
                tag.Remove();

                var currentUserLogin = userProvider.GetCurrentUserSid();
                var updateTime = timeService.Now;

                jobNotificationService.Register(new JobUpdatedActionDto(job, currentUserLogin, updateTime));
            }
        }


        public JobTagService(IJobService jobService, IJobNotificationService jobNotificationService, ICurrentUserProvider userProvider, IDateTimeOffsetProvider timeService)
        {
            this.jobService = jobService;
            this.jobNotificationService = jobNotificationService;
            this.userProvider = userProvider;
            this.timeService = timeService;
        }
    }
}
