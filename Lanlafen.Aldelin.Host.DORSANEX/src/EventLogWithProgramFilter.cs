/*
 * Extends the base event log filter with an array of processing program ids.
 */
using System.ComponentModel.DataAnnotations;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EventLogWithProgramFilter : EventLogBaseFilter
{
    public long[] ProcessingPrograms { get; set; }
}
