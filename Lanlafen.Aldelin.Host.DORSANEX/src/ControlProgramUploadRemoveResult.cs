/*
 * Reports, for each uploaded item identified by its Guid, whether removing it succeeded; Items
 * defaults to an empty array rather than null.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramUploadRemoveResult
    {
        public IEnumerable<ControlProgramUploadRemoveResultItem> Items { get; set; } = Array.Empty<ControlProgramUploadRemoveResultItem>();
    }

    public class ControlProgramUploadRemoveResultItem
    {
        public Guid Id   { get; set; }
        public bool IsSuccess { get; set; }
    }
}
