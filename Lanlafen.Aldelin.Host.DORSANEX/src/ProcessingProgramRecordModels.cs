/*
 * Turns a processing-program record entity, or explicit values, into an event-log model. It
 * flattens product, technology, operation and control-program version details into plain
 * properties and converts each status item into a ProcessingProgramRecordItemModel. Title
 * attributes mark the properties meant for display, and GetFieldValue exposes a subset of them by
 * property name. The entity constructors read from the record and its related objects. The short
 * value constructor starts with an empty item list, and the long one, which Clone uses, replaces
 * that list and the remaining fields with the given values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [TitleAttribute("title_ncProgramRecord")]
    public class ProcessingProgramRecordModel : EventLogBaseAbstractModel, ICloneable
    {
        [TitleAttribute("title_mainProgram")]
        public string MainProgram { get; set; }

        /// <summary>
        /// Filled from the entity's items by the entity constructors, empty after the short
        /// constructor, or the caller's own list instance after the long constructor.
        /// </summary>
        public List<ProcessingProgramRecordItemModel> Items { get; private set; }

        [TitleAttribute("title_totalTime")]
        public TimeSpan? TotalTime { get; set; }

        [TitleAttribute("title_machineTime")]
        public TimeSpan? MachineTime { get; set; }

        [TitleAttribute("title_productCode")]
        public string ProductCode { get; set; }

        [TitleAttribute("title_productName")]
        public string ProductName { get; set; }

        [TitleAttribute("title_finalStatus")]
        public MachineProgramStatus? FinalStatus { get; set; }

        [TitleAttribute("title_tagControlProgram")]
        public string ControlProgramTag { get; set; }

        /// <summary>
        /// Set only by the long constructor; the entity constructors leave it at 0.
        /// </summary>
        public long EquipmentId { get; set; }

        /// <summary>
        /// No constructor sets this, so it stays null until assigned.
        /// </summary>
        public string WorkCenterName { get; set; }

        public long OperationId { get; set; }

        public string OperationName { get; set; }

        public string StageName { get; set; }

        /// <summary>
        /// Presents the nullable duration as a local time of day today, so 2:15 becomes today at
        /// 02:15. A span over 24 hours rolls into a later day, and null stays null.
        /// </summary>
        public DateTimeOffset? TotalTimeDate => TotalTime.HasValue ? DateTime.Today.Add(TotalTime.Value) : null;

        public DateTimeOffset? MachineTimeDate => MachineTime.HasValue ? DateTime.Today.Add(MachineTime.Value) : null;

        private string eventLogId;

        public override string EventLogId
        {
            get
            {
                // A stored non-empty id wins; otherwise the model reports the fixed id that
                // ProcessingProgramEventModel also uses.
                if (!string.IsNullOrEmpty(eventLogId))
                {
                    return eventLogId;
                }
                return "ProcessingProgramEvent";
            }
            internal set => eventLogId = value;
        }

        [TitleAttribute("title_assessmentTime")]
        public TimeSpan? AssessmentTime { get; set; }

        [TitleAttribute("title_currentAssessmentTime")]
        public TimeSpan? CurrentAssessmentTime { get; set; }

        public string OldEventLogId { get; set; }

        /// <summary>
        /// Get-only, so only the entity constructor can set it, and only when the record has a
        /// product version.
        /// </summary>
        public ProductVersionModel ProductVersion { get; }

        public string TechnologyVersionName { get; set; }

        public long? ControlProgramVersionId { get; set; }
        public int? ControlProgramVersionNumber { get; set; }

        /// <summary>
        /// Starts true; only the long constructor passes isReadOnly, and it assigns it; otherwise
        /// the value stays true unless set afterwards.
        /// </summary>
        public bool IsReadOnly { get; set; } = true;

        /// <summary>
        /// Copies through the long constructor, so the copy shares the same Items list instance and
        /// reports the default event log id. ProductVersion and WorkCenterName are not passed, so
        /// both are null in the copy.
        /// </summary>
        public object Clone()
        {
            return new ProcessingProgramRecordModel(
                Id,
                DriverIdentifier,
                DriverStateIdentifier,
                Number,
                StartDate,
                EndDate,
                ControlProgramVersionId,
                ControlProgramVersionNumber,
                MainProgram,
                TotalTime,
                MachineTime,
                ProductCode,
                ProductName,
                TechnologyVersionName,
                FinalStatus,
                EquipmentId,
                Items,
                AssessmentTime,
                CurrentAssessmentTime,
                OldEventLogId,
                OperationId,
                IsReadOnly,
                OperationName,
                StageName,
                ControlProgramTag);
        }

        /// <summary>
        /// Matches the name exactly and case-sensitively against nine properties. EquipmentId, the
        /// operation fields and any other name, null included, throw ArgumentOutOfRangeException.
        /// </summary>
        public override object GetFieldValue(string fieldName)
        {
            switch (fieldName)
            {
                case nameof(MainProgram):
                    return MainProgram;
                case nameof(TotalTime):
                    return TotalTime;
                case nameof(MachineTime):
                    return MachineTime;
                case nameof(FinalStatus):
                    return FinalStatus;
                case nameof(ProductCode):
                    return ProductCode;
                case nameof(ProductName):
                    return ProductName;
                case nameof(CurrentAssessmentTime):
                    return CurrentAssessmentTime;
                case nameof(AssessmentTime):
                    return AssessmentTime;
                case nameof(ControlProgramTag):
                    return ControlProgramTag;
                default:
                    throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field");
            }
        }

        /// <summary>
        /// Materialises the record's own items once into an array and hands them to the constructor
        /// below.
        /// </summary>
        public ProcessingProgramRecordModel(ProcessingProgramRecord record)
            : this(record, record.Items.ToArray())
        {
        }

        /// <summary>
        /// Uses the items argument rather than record.Items, so a caller can pass a filtered or
        /// reordered set. Absent related objects leave the matching strings and version fields
        /// null.
        /// </summary>
        public ProcessingProgramRecordModel(ProcessingProgramRecord record, ProcessingProgramRecordItem[] items)
            : base(record.Id, record.DriverIdentifier, record.DriverStateIdentifier, record.Number, record.StartDate, record.EndDate)
        {
            Items = items
                .Select(i => new ProcessingProgramRecordItemModel(i))
                .ToList();
            MainProgram = record.MainProgram;
            TotalTime = record.TotalTime;
            MachineTime = record.MachineTime;
            FinalStatus = record.FinalStatus;
            ProductCode = record.ProductVersion?.Product?.Code;
            ProductName = record.ProductVersion?.Product?.Name;
            TechnologyVersionName = record.TechnologyVersion?.Name;
            // Without an operation the id is 0 rather than null, because the property is a plain
            // long.
            OperationId = record.Operation?.Id ?? 0;
            OperationName = record.Operation?.Name;
            AssessmentTime = record.AssessmentTime;
            // CurrentAssessmentTime comes from the operation's Duration, while AssessmentTime
            // comes from the record itself.
            CurrentAssessmentTime = record.Operation?.Duration;
            StageName = record.Operation?.Stage.Name;
            ControlProgramTag = record.ControlProgramTag;

            // ProductVersion has no value yet at this point, so the model is built whenever the
            // record carries a product version.
            if (ProductVersion == null && record.ProductVersion != null)
            {
                ProductVersion = new ProductVersionModel(record.ProductVersion, record.ProductVersion.Product);
            }
            // Both version fields are null when the record has no control-program version.
            ControlProgramVersionId = record.VersionOfControlProgram?.Id;
            ControlProgramVersionNumber = record.VersionOfControlProgram?.VersionNumber;
        }

        /// <summary>
        /// Starts with an empty item list; the product, operation, equipment and tag fields keep
        /// their defaults.
        /// </summary>
        public ProcessingProgramRecordModel(long id, Guid driverIdentifier, Guid driverStateIdentifier, int number, DateTimeOffset startDate, DateTimeOffset? endDate, long? controlProgramVersionId, int? controlProgramVersionNumber,
            string mainProgram, TimeSpan? totalTime, TimeSpan? machineTime, MachineProgramStatus? finalStatus)
            : base(id, driverIdentifier, driverStateIdentifier, number, startDate, endDate)
        {
            Items = new List<ProcessingProgramRecordItemModel>();
            ControlProgramVersionId = controlProgramVersionId;
            ControlProgramVersionNumber = controlProgramVersionNumber;
            MainProgram = mainProgram;
            TotalTime = totalTime;
            MachineTime = machineTime;
            FinalStatus = finalStatus;
        }

        /// <summary>
        /// Runs the short constructor first and then sets the rest, replacing the empty list with
        /// items exactly as passed; a null items argument leaves Items null.
        /// </summary>
        public ProcessingProgramRecordModel(long id, Guid driverIdentifier, Guid driverStateIdentifier, int number, DateTimeOffset startDate, DateTimeOffset? endDate, long? controlProgramVersionId, int? controlProgramVersionNumber,
            string mainProgram, TimeSpan? totalTime, TimeSpan? machineTime,
            string productCode, string productName, string technologyVersionName,
            MachineProgramStatus? finalStatus, long equipmentId, List<ProcessingProgramRecordItemModel> items, TimeSpan? assessmentTime, TimeSpan? currentAssessmentTime,
            string oldEventLogId, long operationId, bool isReadOnly, string operationName, string stageName, string controlProgramTag)
            : this(id, driverIdentifier, driverStateIdentifier, number, startDate, endDate, controlProgramVersionId, controlProgramVersionNumber, mainProgram, totalTime, machineTime, finalStatus)
        {
            MainProgram = mainProgram;
            TotalTime = totalTime;
            MachineTime = machineTime;
            ProductCode = productCode;
            ProductName = productName;
            TechnologyVersionName = technologyVersionName;
            OperationId = operationId;
            OperationName = operationName;
            FinalStatus = finalStatus;
            EquipmentId = equipmentId;
            Items = items;
            AssessmentTime = assessmentTime;
            CurrentAssessmentTime = currentAssessmentTime;
            StageName = stageName;
            OldEventLogId = oldEventLogId;
            ControlProgramTag = controlProgramTag;
            IsReadOnly = isReadOnly;
        }
    }

    /// <summary>
    /// Holds one status change of a program run: its id, its status and its timestamp.
    /// </summary>
    public class ProcessingProgramRecordItemModel
    {
        public long Id { get; set; }

        public MachineProgramStatus Status { get; set; }

        public DateTimeOffset Date { get; set; }

        public ProcessingProgramRecordItemModel(ProcessingProgramRecordItem item) : this(item.Id, item.Status, item.Date)
        {
        }

        public ProcessingProgramRecordItemModel(long id, MachineProgramStatus status, DateTimeOffset date)
        {
            Id = id;
            Status = status;
            Date = date;
        }
    }
}
