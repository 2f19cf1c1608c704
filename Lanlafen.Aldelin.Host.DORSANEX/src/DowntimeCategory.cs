/*
 * Downtime categories, numbered implicitly with Undefined as 0. Only Maintenance carries
 * IgnoreSelection.
 */
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public enum DowntimeCategory
    {
        Undefined,
        Scheduled,
        Unscheduled,
        [IgnoreSelection]
        Maintenance
    }
}
