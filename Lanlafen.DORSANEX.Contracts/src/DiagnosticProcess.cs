using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
    /// <summary>
    /// Contains information about process
    /// </summary>
    [DataContract]
    public class DiagnosticProcess
    {
        /// <summary>
        /// A unique identifier for a process
        /// </summary>
        [DataMember]
        public int ProcessID { get; set; }

        /// <summary>
        /// Gets the friendly name of a process
        /// </summary>
        [DataMember]
        public string ProcessName { get; set; }

        /// <summary>
        /// Gets count of managed threads created and started by the current managed process
        /// </summary>
        [DataMember]
        public int? ThreadCount { get; set; }

        /// <summary>
        /// Gets memory usage in bytes by process
        /// </summary>
        [DataMember]
        public long? MemoryUsageBytes { get; set; }

        /// <summary>
        /// Gets memory usage in percents by process
        /// </summary>
        [DataMember]
        public double? MemoryUsage { get; set; }
    }
}
