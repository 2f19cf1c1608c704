/*
 * Declares lookup of a server name from a driver identifier Guid.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDriversCache
    {
        string GetServerName(Guid driverIdentifier);
    }
}
