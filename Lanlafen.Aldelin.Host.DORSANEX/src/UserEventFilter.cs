/*
 * Event log filter narrowed to the listed user ids, which is empty by default.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class UserEventFilter : EventLogBaseFilter
    {
        public List<long> Users { get; set; } = [];
    }
}
