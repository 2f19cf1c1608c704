/*
 * Model linking a session identifier to a user, with optional start and end times and an
 * attributes string.
 */
using DORSANEX.Core.Contracts;
using System;
using System.ComponentModel.DataAnnotations;

namespace DORSANEX.Audit.Common.Models
{
    public class UserSessionRecordModel : IIdContainer
    {
        public long Id { get; set; }

        [Required]
        public Guid SessionId { get; set; }

        [Required]
        public long UserId { get; set; }

        /// <summary>
        /// Nullable, so an unknown time stays null rather than a default date.
        /// </summary>
        public DateTimeOffset? StartDate { get; set; }

        public DateTimeOffset? EndDate { get; set; }

        public string Attributes { get; set; }
    }
}
