/*
 * A request body naming equipment ids and a time range. Times that are never set stay at
 * DateTimeOffset.MinValue.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

using System;
using System.Collections.Generic;

public class GetMaintenancePeriodsBodyModel
{
    public IEnumerable<long> EquipmentIds { get; set; }

    public DateTimeOffset StartDateTime { get; set; }

    public DateTimeOffset EndDateTime { get; set; }
}
