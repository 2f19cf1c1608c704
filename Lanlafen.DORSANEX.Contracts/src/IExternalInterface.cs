/*
 * Describes a disposable external interface that reports whether it runs and its error message.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts
{
  public interface IExternalInterface : IAsyncDisposable, IDisposable
  {
    bool IsRunning { get; }

    string GetExceptionMessage();
  }
}
