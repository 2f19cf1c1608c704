/*
 * Returns, for each submitted item by its Guid, a status, an optional message and the nullable id
 * and number of the saved version; Items defaults to empty.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramUploadSubmitResult
    {
        public IEnumerable<ControlProgramUploadSubmitResultItem> Items { get; set; } = Array.Empty<ControlProgramUploadSubmitResultItem>();
    }

    public class ControlProgramUploadSubmitResultItem
    {
        public long? SavedVersionId { get; set; }
        public Guid Id   { get; set; }
        public string Message { get; set; }
        public int?  VersionNumber { get; set; }
        public ControlProgramUploadStatus Status { get; set; }
    }
}
