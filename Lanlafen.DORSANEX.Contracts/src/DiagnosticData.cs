using System;
using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
    /// <summary>
    /// Contains information about some DORSANEX Service running diagnostic data
    /// </summary>
    [DataContract]
    public class DiagnosticData
    {
        /// <summary>
        /// Gets the date-time of Dorsanex service starting
        /// </summary>
        [DataMember]
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Gets a <see cref="TimeSpan"/> that indicates how long DORSANEX service has been running
        /// </summary>
        [DataMember]
        public TimeSpan UpTime { get; set; }

        /// <summary>
        /// Gets count of thread currently run by Dorsanex service process
        /// </summary>
        [DataMember]
        public int ThreadCount { get; set; }

        /// <summary>
        /// Gets percentages of overall memory usage by Dorsanex service process
        /// </summary>
        [DataMember]
        public double MemoryUsage { get; set; }

        /// <summary>
        /// Gets bytes count allocated by Dorsanex service process
        /// </summary>
        [DataMember]
        public long MemoryUsageBytes { get; set; }

        /// <summary>
        /// Gets total physical memory on the computer
        /// </summary>
        [DataMember]
        public ulong TotalPhysicalMemory { get; set; }

        /// <summary>
        /// Gets total virtual memory on the computer
        /// </summary>
        [DataMember]
        public ulong TotalVirtualMemory { get; set; }

        /// <summary>
        /// Gets total memory usage on the computer
        /// </summary>
        [DataMember]
        public uint TotalMemoryUsage { get; set; }

        /// <summary>
        /// Gets information about threads currently running by Dorsanex Driver process
        /// </summary>
        [DataMember]
        public DiagnosticThread[] Threads { get; set; }

        /// <summary>
        /// Gets information about processes currently running
        /// </summary>
        [DataMember]
        public DiagnosticProcess[] Processes { get; set; }
    }
}
