/*
 * Holds the system status together with two text forms of it and any startup exception text; it
 * has no behavior.
 */
using Lanlafen.Aldelin.Host.Base;
using SystemStatus = Lanlafen.Aldelin.Host.Base.SystemStatus;

namespace Lanlafen.DORSANEX.Web
{
    public class CurrentStatusModel
    {
        public SystemStatus SystemStatus { get; set; }

        public string SystemStatusString { get; set; }

        public string SystemStatusDetailString { get; set; }

        public string StartupException { get; set; }
    }
}
