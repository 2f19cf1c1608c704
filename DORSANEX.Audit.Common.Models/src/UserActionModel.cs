/*
 * Model of a named user action with its time, an optional argument string and an integer result
 * code.
 */
using DORSANEX.Core.Contracts;
using System;
using System.ComponentModel.DataAnnotations;

namespace DORSANEX.Audit.Common.Models
{
    public class UserActionModel : IIdContainer
    {
        public long Id { get; set; }

        [Required]
        public long UserId { get; set; }

        [Required]
        public string ActionName { get; set; }

        [Required]
        public DateTimeOffset Date { get; set; }

        public string Arguments { get; set; }

        /// <summary>
        /// Not marked Required, so an unset result stays 0.
        /// </summary>
        public int ResultCode { get; set; }
    }
}
