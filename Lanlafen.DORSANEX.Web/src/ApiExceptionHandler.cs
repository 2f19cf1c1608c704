/*
 * Turns an exception into an ExceptionInfo that holds an HTTP status code, a group name, and the
 * message, type and stack trace fields. BuildExceptionInfo first copies the exception's own data.
 * A type switch then picks the status and group and, for database errors, rebuilds the message
 * from localized resources. Those localized messages are built inside
 * commonSessionExecutor.Execute for the caller's SID. GetLocalizedObjectDescription combines the
 * titleService caption of an object's type with the object's display text.
 */
namespace Lanlafen.DORSANEX.Web
{
    using System;
    using Microsoft.AspNetCore.Http;
    using Lanlafen.Orm;
    using Lanlafen.Aldelin.Host.Base;
    using Lanlafen.Aldelin.Host.DORSANEX;
    using global::DORSANEX.Core.Exceptions;
    using global::DORSANEX.Core.DO.Exceptions;

    public class ApiExceptionHandler : IApiExceptionHandler
    {
        #region Constructor and dependencies
        /// <summary>
        /// Used only by the three database cases, which pass userSid and a lambda that sets the
        /// localized message.
        /// </summary>
        private readonly ICommonSessionExecutor commonSessionExecutor;
        /// <summary>
        /// Supplies the localized caption of an object's type for GetLocalizedObjectDescription.
        /// </summary>
        private readonly ITitleService titleService;

        public ApiExceptionHandler(ICommonSessionExecutor commonSessionExecutor, ITitleService titleService)
        {
            this.commonSessionExecutor = commonSessionExecutor;
            this.titleService = titleService;
        }
        #endregion

        #region Exceptions
        /// <summary>
        /// Cases are tested top to bottom and the first match wins, so an exception that fits
        /// several patterns gets the earliest one. For example, a BusinessException yields status
        /// 400, group "Business" and its own message, while an exception of no listed type yields
        /// 500 and "System". Nothing here catches, so an exception thrown while localizing escapes
        /// to the caller.
        /// </summary>
        public ExceptionInfo BuildExceptionInfo(Exception exception, string userSid)
        {
            var exceptionObject = new ExceptionInfo();

            //General
            exceptionObject.ExceptionObject.ExceptionMessage = exception.Message;
            exceptionObject.ExceptionObject.StackTrace = exception.StackTrace;
            // This is the short type name without a namespace. A ServiceResponseException that
            // carries ExceptionInfo overwrites this field and the two above with the remote
            // values.
            exceptionObject.ExceptionObject.ExceptionType = exception.GetType().Name;


            switch (exception)
            {
                // A missing business object is reported as 400, not 404, with group NotFound and
                // the exception's own message.
                case BusinessObjectNotFoundException _:
                    //Business object was not found by some key
                    exceptionObject.StatusCode = StatusCodes.Status400BadRequest;
                    exceptionObject.ExceptionObject.ExceptionGroup = nameof(ExceptionGroup.NotFound);
                    break;
                //Database object has invalid state. It has own localizable message
                case ObjectLocalizableException overridedException:
                    exceptionObject.StatusCode = StatusCodes.Status400BadRequest;
                    exceptionObject.ExceptionObject.ExceptionGroup = nameof(ExceptionGroup.Database);
                    // The message from GetMessage replaces exception.Message and is given the
                    // localized description of the object at ObjectKey. Building that description
                    // may load the object, which happens inside the executor.
                    commonSessionExecutor.Execute(userSid, () =>
                    {
                        exceptionObject.ExceptionObject.ExceptionMessage = overridedException.GetMessage(GetLocalizedObjectDescription(overridedException.ObjectKey));
                    });
                    break;
                case ServiceResponseException serviceResponseException:
                    // The remote status is passed through as its integer value, so a 404 from the
                    // service stays 404 here.
                    exceptionObject.StatusCode = (int)serviceResponseException.StatusCode;
                    // With remote details, all four detail fields are copied from them, replacing
                    // the local message, type and stack trace. Without them, the local data stays
                    // and the group becomes BadResponse.
                    if (serviceResponseException.ExceptionInfo != null)
                    {
                        exceptionObject.ExceptionObject.ExceptionGroup = serviceResponseException.ExceptionInfo.ExceptionGroup;
                        exceptionObject.ExceptionObject.ExceptionMessage = serviceResponseException.ExceptionInfo.ExceptionMessage;
                        exceptionObject.ExceptionObject.ExceptionType = serviceResponseException.ExceptionInfo.ExceptionType;
                        exceptionObject.ExceptionObject.StackTrace = serviceResponseException.ExceptionInfo.StackTrace;
                    }
                    else
                    {
                        exceptionObject.ExceptionObject.ExceptionGroup = nameof(ExceptionGroup.BadResponse);
                    }

                    break;
                //Business exception.
                case BusinessException _:
                    exceptionObject.StatusCode = StatusCodes.Status400BadRequest;
                    exceptionObject.ExceptionObject.ExceptionGroup = nameof(ExceptionGroup.Business);
                    break;
                //ReferentialIntegrityException
                case ReferentialIntegrityException referentialIntegrityException:
                    exceptionObject.StatusCode = StatusCodes.Status400BadRequest;
                    exceptionObject.ExceptionObject.ExceptionGroup = nameof(ExceptionGroup.Database);
                    commonSessionExecutor.Execute(userSid, () =>
                    {
                        // Both sides of the reference go through GetLocalizedObjectDescription.
                        // The referenced object fills the first placeholder and the referencing
                        // object fills the second.
                        exceptionObject.ExceptionObject.ExceptionMessage = ResourceManager.GetString(
                            "cannotRemoveEntity0ItIsReferencedByAnotherEntity1",
                            GetLocalizedObjectDescription(referentialIntegrityException.ReferencedObject), GetLocalizedObjectDescription(referentialIntegrityException.ReferencingObject)
                            );
                    });
                    break;
                case UniqueConstraintViolationException uniqueConstraintViolationException:
                    exceptionObject.StatusCode = StatusCodes.Status400BadRequest;
                    exceptionObject.ExceptionObject.ExceptionGroup = nameof(ExceptionGroup.Database);
                    commonSessionExecutor.Execute(userSid, () =>
                    {
                        // The conflicting value from Info.Value is the only argument to the
                        // resource string.
                        exceptionObject.ExceptionObject.ExceptionMessage = ResourceManager.GetString(
                            "unableToSaveNotUniqueValue0",
                            uniqueConstraintViolationException.Info.Value
                        );
                    });
                    break;
                // Any type not matched above, such as a framework exception, becomes 500 with
                // group System and keeps its original message and stack trace.
                default:
                    exceptionObject.StatusCode = StatusCodes.Status500InternalServerError;
                    exceptionObject.ExceptionObject.ExceptionGroup = nameof(ExceptionGroup.System);
                    break;
            }

            return exceptionObject;
        }

        /// <summary>
        /// Builds "caption (description)". The caption comes from titleService for the key's type,
        /// and the description defaults to key.ToString(). For types implementing IDisplaysText,
        /// the object is loaded with Query.Single and its display text is used instead. For a type
        /// captioned "Gate" whose object shows "North", the result is "Gate (North)"; a null
        /// display text gives "Gate ()".
        /// </summary>
        private string GetLocalizedObjectDescription(Key key)
        {
            var type = key.TypeInfo.UnderlyingType;
            string localizedTypeName = titleService.GetCaption(type);
            string localizedObjectDescription = key.ToString();
            // The type check comes first, so objects of other types are never loaded.
            if (typeof(IDisplaysText).IsAssignableFrom(type) &&
                Query.Single(key) is IDisplaysText displaysText)
                localizedObjectDescription = displaysText?.GetDisplayText();
            return localizedTypeName + " (" + localizedObjectDescription + ")";
        }

        /// <summary>
        /// use to simplify grouping exceptions
        /// </summary>
        private enum ExceptionGroup
        {
            /// <summary>
            /// Only the member names reach callers, as strings through nameof, so renaming a member
            /// changes the ExceptionGroup text that clients receive.
            /// </summary>
            System,
            Database,
            BadResponse,
            Business,
            NotFound
        }

        #endregion

    }
}
