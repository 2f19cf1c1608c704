/*
 * Reports the host status, any exception raised at startup, and the seconds left until the next
 * retry.
 */
using System;

namespace Lanlafen.Aldelin.Host.Base {
  public interface ISystemStatusProvider {
    SystemStatus SystemStatus { get; }
    Exception StartupException { get; }

    int SecondsUntilRetry { get; }
  }
}
