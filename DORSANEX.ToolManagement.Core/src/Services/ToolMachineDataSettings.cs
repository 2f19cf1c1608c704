/*
 * Holds a configurable cache lifetime, defaulting to thirty minutes.
 */
using System;

namespace DORSANEX.ToolManagement.Core.Services
{
    public class ToolMachineDataSettings
    {
        public TimeSpan CacheDuration { get; set; } = TimeSpan.FromMinutes(30);
    }
}
