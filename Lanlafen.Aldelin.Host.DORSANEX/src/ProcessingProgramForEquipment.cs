/*
 * Flat row describing a processing program on equipment: program id, name and file name, the
 * file's modification date, products, department, comment, optional channel, processing type name
 * and whether the program is accepted.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProcessingProgramForEquipment
    {
        public long Id { get; set; }

        public long ProgramId { get; set; }

        public string? ProgramName { get; set; }

        public string? ProgramFileName { get; set; }

        public DateTimeOffset? FileModificationDate { get; set; }

        public string? Products { get; set; }

        public string? Department { get; set; }

        public string? Comment { get; set; }

        public int? Channel { get; set; }

        public string? ProcessingTypeName { get; set; }

        public bool IsAccepted { get; set; }
    }
}
