/*
 * Describes one named work type with its program type and machine mode, flags for automatic mode
 * and workload, and numeric duration and spindle load.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class CycleWorkTypesModel
    {
        public string Name { get; set; }
        public string ProgramType { get; set; }
        public MachineMode MachineMode { get; set; }
        public bool IsAutomaticMode { get; set; }
        public bool IsWorkLoad { get; set; }
        public double Duration { get; set; }
        public double SpindleLoad { get; set; }
    }
}
