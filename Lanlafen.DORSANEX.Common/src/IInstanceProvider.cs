/*
 * Describes the running instance: its name, whether it is the default one, and whether the same
 * instance is already running.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Contracts;
using LogLevel = Lanlafen.DORSANEX.Contracts.LogLevel;

namespace Lanlafen.DORSANEX.Common;

public interface IInstanceProvider
{
    string InstanceName { get; }
    bool IsDefault { get; }
    bool IsSameInstanceRunning();
}
