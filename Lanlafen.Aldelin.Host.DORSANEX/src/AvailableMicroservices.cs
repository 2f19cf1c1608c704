/*
 * String names of the microservices the host recognises. Because they are const, each literal is
 * compiled into every assembly that references it.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public static class AvailableMicroservices
    {
        public const string Audit = "Audit";
        public const string Vnc = "Vnc";
        public const string KPI = "KPI";
        public const string FrameAnalysis = "FrameAnalysis";
        public const string Messenger = "Messenger";
        public const string ToolManagement = "ToolManagement";
    }
}
