/*
 * Reports whether an exception, or any exception down its InnerException chain, is a
 * ReprocessableException or VersionConflictException; a null exception gives false.
 */
using System;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Base
{
  internal static class ExceptionExtensions
  {
    public static bool IsReprocessableException(this Exception exception)
    {
      if(exception==null) {
        return false;
      }
      for(var currentException = exception; currentException!=null; currentException = currentException.InnerException) {
        if(currentException is ReprocessableException or VersionConflictException) {
          return true;
        }
      }

      return false;
    }
  }
}
