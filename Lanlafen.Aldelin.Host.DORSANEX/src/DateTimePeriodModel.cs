/*
 * Holds a period whose start is required and whose end is optional.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DateTimePeriodModel
    {
        public DateTimeOffset Start { get; set; }
        public DateTimeOffset? End { get; set; }
    }
}
