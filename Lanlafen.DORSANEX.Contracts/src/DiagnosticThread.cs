using System;
using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
    /// <summary>
    /// Contains containing diagnostic thread information
    /// </summary>
    [DataContract]
    public class DiagnosticThread
    {
        /// <summary>
        /// A unique identifier for a thread
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Gets the time at which the thread was started
        /// </summary>
        [DataMember]
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the priority level of a thread
        /// </summary>
        [DataMember]
        public DiagnosticThreadPriorityLevel PriorityLevel { get; set; }

        /// <summary>
        /// Gets the current state of the thread
        /// </summary>
        [DataMember]
        public DiagnosticThreadState ThreadState { get; set; }

        /// <summary>
        /// Gets the reason the thread is waiting.
        /// </summary>
        [DataMember]
        public DiagnosticThreadWaitReason? WaitReason { get; set; }
    }

    /// <summary>
    /// Specifies the priority of a thread
    /// </summary>
    [DataContract]
    public enum DiagnosticThreadPriorityLevel
    {
        /// <summary>
        /// The thread is the lowest allowed priority.
        /// </summary>
        [EnumMember]
        Idle = System.Diagnostics.ThreadPriorityLevel.Idle,

        /// <summary>
        /// The thread is the second-lowest allowed priority. Interacts 
        /// poorly with the rest of the system, but can improve performance 
        /// situationally, such as to speed up file transfer rates or file 
        /// compression/encryption.
        /// </summary>
        [EnumMember]
        Lowest = System.Diagnostics.ThreadPriorityLevel.Lowest,

        /// <summary>
        /// The thread priority is between normal and lowest. Useful for 
        /// background work.
        /// </summary>
        [EnumMember]
        BelowNormal = System.Diagnostics.ThreadPriorityLevel.BelowNormal,

        /// <summary>
        /// The thread is in the normal priority band. Most software should use
        /// this level.
        /// </summary>
        [EnumMember]
        Normal = System.Diagnostics.ThreadPriorityLevel.Normal,

        /// <summary>
        /// The thread priority is between normal and high. Not always more 
        /// responsive that <see cref="Normal"/>.
        /// </summary>
        [EnumMember]
        AboveNormal = System.Diagnostics.ThreadPriorityLevel.AboveNormal,

        /// <summary>
        /// The thread is the second-highest allowed priority.
        /// </summary>
        [EnumMember]
        Highest = System.Diagnostics.ThreadPriorityLevel.Highest,

        /// <summary>
        /// A thread running at this priority will interact the mouse and 
        /// keyboard, or critical real-time.
        /// </summary>
        [EnumMember]
        TimeCritical = System.Diagnostics.ThreadPriorityLevel.TimeCritical,
    }

    /// <summary>
    /// Specifies the execution state of a thread
    /// </summary>
    [DataContract]
    public enum DiagnosticThreadState
    {
        /// <summary>
        /// The thread has just been initialized.
        /// </summary>
        [EnumMember]
        Initialized = System.Diagnostics.ThreadState.Initialized,

        /// <summary>
        /// The thread is waiting for the processor to run the thread.
        /// </summary>
        [EnumMember]
        Ready = System.Diagnostics.ThreadState.Ready,

        /// <summary>
        /// The thread is running on the processor.
        /// </summary>
        [EnumMember]
        Running = System.Diagnostics.ThreadState.Running,

        /// <summary>
        /// The thread is about to run.
        /// </summary>
        [EnumMember]
        Standby = System.Diagnostics.ThreadState.Standby,

        /// <summary>
        /// The thread has exited and can be removed from the system.
        /// </summary>
        [EnumMember]
        Terminated = System.Diagnostics.ThreadState.Terminated,

        /// <summary>
        /// The thread is waiting for an event to occur. Thread has entered a 
        /// wait state for a reason specified by
        /// <see cref="DiagnosticThread.WaitReason"/> property.
        /// </summary>
        [EnumMember]
        Wait = System.Diagnostics.ThreadState.Wait,

        /// <summary>
        /// The thread is waiting for a resource, other than the processor, to 
        /// become ready.
        /// </summary>
        [EnumMember]
        Transition = System.Diagnostics.ThreadState.Transition,

        /// <summary>
        /// The thread is in an unknown state.
        /// </summary>
        [EnumMember]
        Unknown = System.Diagnostics.ThreadState.Unknown,
    }

    /// <summary>
    /// Specifies the reasons a thread is waiting.
    /// </summary>
    [DataContract]
    public enum DiagnosticThreadWaitReason
    {
        /// <summary>
        /// The thread is waiting for the scheduler.
        /// </summary>
        [EnumMember]
        Executive = System.Diagnostics.ThreadWaitReason.Executive,

        /// <summary>
        /// The thread is waiting for the system to allocate a virtual memory
        /// page for the thread's stack.
        /// </summary>
        [EnumMember]
        FreePage = System.Diagnostics.ThreadWaitReason.FreePage,

        /// <summary>
        /// The thread is waiting for the system to allocate a virtual memory
        /// page for data.
        /// </summary>
        [EnumMember]
        PageIn = System.Diagnostics.ThreadWaitReason.PageIn,

        /// <summary>
        /// The thread is waiting for the system to allocate virtual memory.
        /// </summary>
        [EnumMember]
        SystemAllocation = System.Diagnostics.ThreadWaitReason.SystemAllocation,

        /// <summary>
        /// The thread execution is delayed.
        /// </summary>
        [EnumMember]
        ExecutionDelay = System.Diagnostics.ThreadWaitReason.ExecutionDelay,

        /// <summary>
        /// The thread is waiting due to a thread swap.
        /// </summary>
        [EnumMember]
        Suspended = System.Diagnostics.ThreadWaitReason.Suspended,

        /// <summary>
        /// The thread is waiting for a user response.
        /// </summary>
        [EnumMember]
        UserRequest = System.Diagnostics.ThreadWaitReason.UserRequest,

        /// <summary>
        /// The thread is waiting for an event pair high.
        /// </summary>
        [EnumMember]
        EventPairHigh = System.Diagnostics.ThreadWaitReason.EventPairHigh,

        /// <summary>
        /// The thread is waiting for an event pair low.
        /// </summary>
        [EnumMember]
        EventPairLow = System.Diagnostics.ThreadWaitReason.EventPairLow,

        /// <summary>
        /// The thread is waiting for a local procedure call to arrive.
        /// </summary>
        [EnumMember]
        LpcReceive = System.Diagnostics.ThreadWaitReason.LpcReceive,

        /// <summary>
        /// The thread is waiting for a reply to a local procedure call to arrive.
        /// </summary>
        [EnumMember]
        LpcReply = System.Diagnostics.ThreadWaitReason.LpcReply,

        /// <summary>
        /// The thread is waiting for virtual memory to be reclaimed or written
        /// to disk.
        /// </summary>
        [EnumMember]
        VirtualMemory = System.Diagnostics.ThreadWaitReason.VirtualMemory,

        /// <summary>
        /// The thread is waiting for the virtual memory manager to write its contents
        /// to disk.
        /// </summary>
        [EnumMember]
        PageOut = System.Diagnostics.ThreadWaitReason.PageOut,

        /// <summary>
        /// The thread is waiting for an unknown reason.
        /// </summary>
        [EnumMember]
        Unknown = System.Diagnostics.ThreadWaitReason.Unknown,
    }
}
