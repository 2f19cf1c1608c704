/*
 * Log verbosity levels whose values rise from Off at 0 to All at 6.
 */
namespace Lanlafen.DORSANEX.Contracts;

public enum LogLevel
{
  Off,
  Fatal,
  Error,
  Warn,
  Info,
  Debug,
  All
}
