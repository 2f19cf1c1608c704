/*
 * Declares an internal filter that exposes a list of department ids.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal interface IDepartmentEventFilter
    {
        List<long> Departments { get; }
    }
}
