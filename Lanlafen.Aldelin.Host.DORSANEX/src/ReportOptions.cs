/*
 * Parameters for one report run: template id and name, output file name, requesting user and
 * filter string.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ReportOptions
    {
        [Required]
        public Guid ReportTemplateId { get; set; }

        [Required]
        public string ReportTemplateName { get; set; }

        [Required]
        public string Name { get; set; }

        [Required]
        public UserInfo User { get; set; }

        [Required]
        public string Filters { get; set; }
    }
}
