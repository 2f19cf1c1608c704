/*
 * Models the submit request that follows an upload: settings shared by the whole batch plus one
 * entry per program with its own name, file and attributes.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramUploadSubmitModel
    {
        /// <summary>
        /// Both properties start non-null, so a model built without setting them still has an empty
        /// CommonFields object and no items.
        /// </summary>
        public ControlProgramUploadSubmitCommonFields CommonFields   { get; set; } = new();
        public IEnumerable<ControlProgramUploadSubmitItem> Items { get; set; } = Array.Empty<ControlProgramUploadSubmitItem>();
    }

    /// <summary>
    /// Most fields here have a same-named counterpart on ControlProgramUploadSubmitItem; ids are
    /// nullable, and NeedActivateVersions is the only field that cannot hold null.
    /// </summary>
    public class ControlProgramUploadSubmitCommonFields
    {
        public long[]                          WorkCenterIds         { get; set; }
        public long[]                          WorkCenterGroupIds    { get; set; }
        public long?                           ProgramTypeId         { get; set; }
        public long?                           ProcessingTypeId      { get; set; }
        public string                          Category              { get; set; }
        public long?                           DepartmentId          { get; set; }
        public int?                            Channel               { get; set; }
        public FileFormat?                     FileFormat            { get; set; }
        public bool                            NeedActivateVersions  { get; set; }
        public Guid?                           MainProgramId         { get; set; }
    }

    /// <summary>
    /// One program in the batch, keyed by the same kind of Guid Id as the upload and submit result
    /// items; IsSubprogram, Name, FileName, Comment and VersionDescription exist only per item, not
    /// in the common fields.
    /// </summary>
    public class ControlProgramUploadSubmitItem
    {
        public Guid Id { get; set; }
        public bool IsSubprogram                   { get; set; }
        public string Name                         { get; set; }
        public string FileName                     { get; set; }
        public long[] WorkCenterIds                { get; set; }
        public long[] WorkCenterGroupIds           { get; set; }
        public long?  ProgramTypeId                { get; set; }
        public long?  ProcessingTypeId             { get; set; }
        public string Category                     { get; set; }
        public long?  DepartmentId                 { get; set; }
        public string Comment                      { get; set; }
        public int?   Channel                      { get; set; }
        public FileFormat?  FileFormat             { get; set; }
        public string VersionDescription           { get; set; }
    }
}
