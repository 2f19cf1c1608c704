/*
 * Control surface for a processor: Start and Stop, with State reporting Idle, Running or Stopped.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.ConsoleCompiler.Contracts;
using Lanlafen.DORSANEX.IpcRoutine;

namespace Lanlafen.DORSANEX.Common;

public interface IProcessor
{
    void Start();
    void Stop();
    ProcessorState State { get; }
}
