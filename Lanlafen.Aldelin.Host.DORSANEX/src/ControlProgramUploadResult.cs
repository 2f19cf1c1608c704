/*
 * Describes the files found in an upload: a count and one item per file, each with its program
 * name, file name, format, modification time and program text.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramUploadResult
    {
        public int Count { get; set; }
        
        public IEnumerable<ControlProgramUploadResultItem> Items { get; set; } = Array.Empty<ControlProgramUploadResultItem>();
    }

    /// <summary>
    /// Holds the program text together with three slots named for a match on program name, file
    /// name and file body; each stays null unless set.
    /// </summary>
    public class ControlProgramUploadSameDataModelResult
    {
        public string ProgramText { get; set; }
        public ControlProgramUploadSameDataModel SameNameModel { get; set; }
        public ControlProgramUploadSameDataModel SameFileNameModel { get; set; }
        public ControlProgramUploadSameDataModel SameFileBodyModel { get; set; }
    }

    public class ControlProgramUploadResultItem : ControlProgramUploadSameDataModelResult
    {
        public Guid Id { get; set; }
        public string ProgramName { get; set; }
        public string FileName    { get; set; }
        public FileFormat    FileFormat    { get; set; }
        public DateTimeOffset? LastModified  { get; set; }
    }
}
