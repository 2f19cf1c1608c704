/*
 * Exposes all server ids, a separate collection of available server ids, and every driver paired
 * with its server.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IServerDataResolver
    {
        IReadOnlyCollection<long> GetServerIds();
        IReadOnlyCollection<long> GetAvailableServerIds();
        IEnumerable<DriverWithServerModel> GetAllDrivers();
    }
}
