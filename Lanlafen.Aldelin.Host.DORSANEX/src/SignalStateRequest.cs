/*
 * Names a signal and the departments and equipment its state is requested for.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX;


public class SignalStateRequest
{
    public long SignalId { get; set; }
    public IEnumerable<long> Departments { get; set; }
    public IEnumerable<long> Equipments { get; set; }
}
