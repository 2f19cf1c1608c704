using System;
using Lanlafen.Orm;

namespace DORSANEX.CommonServices.SessionExecutor
{
  /// <summary>
  /// Extensions for exceptions
  /// </summary>
  internal static class ExceptionExtensions
  {
    /// <summary>
    /// Checks the specified exception to be any kind of reprocessable exception.
    /// </summary>
    /// <param name="exception">The exception occurred while calling <see cref="SessionExecutor"/></param>
    /// <returns><see langword="true"/> if the specified exception is reprocesable; otherwise, <see langword="false"/>.</returns>
    public static bool IsReprocessableException(this Exception exception)
    {
      // A null exception counts as not reprocessable, so callers need no null check of their own.
      if (exception==null) {
        return false;
      }
      // The whole inner chain is walked, so a conflict wrapped in any number of other exceptions
      // still triggers a retry.
      for (Exception inner = exception; inner!=null; inner = inner.InnerException) {
        if (inner is ReprocessableException || inner is VersionConflictException) {
          return true;
        }
      }
      return false;
    }
  }
}
