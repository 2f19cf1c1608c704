/*
 * Contract for turning an exception and a user SID into an ExceptionInfo.
 */
using System;

namespace Lanlafen.DORSANEX.Web
{
  public interface IApiExceptionHandler {
    #region Methods

    ExceptionInfo BuildExceptionInfo(Exception exception, string userSid);
    #endregion
  }
}
