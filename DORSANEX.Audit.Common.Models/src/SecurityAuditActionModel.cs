/*
 * Model of one security audit entry: who acted and when, which action on which object type and
 * object, whether it succeeded, plus a payload string.
 */
using DORSANEX.Audit.Entities;
using DORSANEX.Core.Contracts;
using System;
using System.ComponentModel.DataAnnotations;

namespace DORSANEX.Audit.Common.Models
{
    public class SecurityAuditActionModel : IIdContainer
    {
        public long Id { get; set; }

        [Required]
        public long UserId { get; set; }

        public string UserName { get; set; }

        [Required]
        public DateTimeOffset Date { get; set; }

        [Required]
        public ActionType ActionType { get; set; }

        [Required]
        public ObjectType ObjectType { get; set; }

        [Required]
        public bool IsSuccess { get; set; }

        [Required]
        public long ObjectId { get; set; }

        public string ObjectName { get; set; }

        /// <summary>
        /// Validation rejects a null, empty or whitespace-only payload, since Required disallows
        /// empty strings by default.
        /// </summary>
        [Required]
        public string Payload { get; set; }
    }
}
