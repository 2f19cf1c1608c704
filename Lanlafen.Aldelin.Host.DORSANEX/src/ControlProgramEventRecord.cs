/*
 * Persistent journal entry for one event concerning a control program on a driver channel. It
 * records which program version, subprogram version and job document link were involved, where the
 * program came from, who acted, the time, the status and a message. The version, subprogram,
 * document link and user references are associations marked Clear for both owner and target
 * removal. Removing the referenced object therefore empties that reference and leaves the record
 * in place.
 */
using System;
using System.ComponentModel;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Title("title_controlProgramEventRecord")]
    [HierarchyRoot]
    public sealed class ControlProgramEventRecord : JournalBase
    {
        [Field, Title("title_versionOfControlProgram")]
        [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Clear)]
        public VersionOfControlProgram VersionOfControlProgram { get; set; }

        [Field, Title("title_subprogramVersion")]
        [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Clear)]
        public SubprogramVersion SubprogramVersion { get; set; }

        [Field, Title("title_documentLink")]
        [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Clear)]
        public JobDocumentLink JobDocumentLink { get; set; }

        [Field, Title("title_controlProgramSource")]
        public ControlProgramSource ControlProgramSource { get; set; }

        [Field, Title("title_driverIdentifier")]
        public Guid DriverIdentifier { get; set; }

        [Field, Title("title_channel")]
        public int Channel { get; set; }

        [Field, Title("title_timeStamp")]
        public DateTimeOffset TimeStamp { get; set; }

        /// <summary>
        /// Nullable and defaulted to null, so a record with no file date stores no value instead of
        /// a placeholder date.
        /// </summary>
        [Field(DefaultValue = null), Title("title_fileModificationDate")]
        public DateTimeOffset? FileModificationDate { get; set; }


        [Field, Title("title_isAcceptedProgramVersion")]
        public bool IsAccepted { get; set; }

        [Field, Title("title_user")]
        [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Clear)]
        public User User { get; set; }

        [Field, Title("title_status")]
        public ControlProgramEventRecordStatus Status { get; set; }

        [Field, Title("title_isActivated")]
        public bool IsActivated { get; set; }

        [Field, Title("title_message")]
        public string Message { get; set; }
    }
}
