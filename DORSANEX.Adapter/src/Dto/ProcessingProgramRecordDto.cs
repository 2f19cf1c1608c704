/*
 * Tracks one run of a main program on a driver's channel from a fixed start time. Identity values
 * are set once by the constructor. The end date, final status, three durations, four entity
 * references and three tags all have public setters and stay null until assigned. EventId is
 * stored, but the class does not implement IEventIdOwner.
 */
using DORSANEX.Adapter.Dto.Contracts;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;
using System;

namespace DORSANEX.Adapter.Dto
{
    public class ProcessingProgramRecordDto : IDriverOwner, IIdContainer, IEndOwner, IChannelOwner
    {
        public Guid EventId { get; private set; }
        public Guid DriverId { get; private set; }
        public int Channel { get; private set; }
        public DateTimeOffset Start { get; private set; }
        public long Id { get; private set; }
        public DateTimeOffset? EndDate { get; set; }
        public string MainProgram { get; private set; }
        public MachineProgramStatus? FinalStatus { get; set; }
        public TimeSpan? TotalTime { get; set; }
        public TimeSpan? MachineTime { get; set; }
        public TimeSpan? AssesmentTime { get; set; }
        public EntityReference TechnologyVersion { get; set; }
        public EntityReference ProgramVersion { get; set; }
        public EntityReference ProductVersion { get; set; }
        public EntityReference Operation { get; set; }
        public string ControlProgramTag { get; set; }
        public string ProductTag { get; set; }
        public string TechnologyTag { get; set; }

        /// <summary>
        /// DownloadProgramRecordDto copies DriverId, EventId, Channel and MainProgram from an
        /// instance built here.
        /// </summary>
        public ProcessingProgramRecordDto(Guid driverId, Guid eventId, int channel, DateTimeOffset start, string mainProgram)
        {
            DriverId = driverId;
            EventId = eventId;
            Channel = channel;
            Start = start;
            MainProgram = mainProgram;
        }

        private ProcessingProgramRecordDto()
        {

        }
    }
}
