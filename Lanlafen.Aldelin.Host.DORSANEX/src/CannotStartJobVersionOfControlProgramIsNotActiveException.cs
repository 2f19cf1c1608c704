/*
 * Defines a business exception for starting a job whose control program version is not active.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System;
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class CannotStartJobVersionOfControlProgramIsNotActiveException : BusinessException
    {
        #region Constructors

        /// <summary>
        /// The program name, the nullable version number and the operation name fill the resource
        /// placeholders in that order.
        /// </summary>
        public CannotStartJobVersionOfControlProgramIsNotActiveException(String controlProgramName, Int32? versionOfControlProgramNumber, String operationName)
            : base(ResourceManager.GetString("cannotStartJobVersionOfControlProgramIsNotActive", controlProgramName, versionOfControlProgramNumber, operationName))
        {

        }

        #endregion
    }
}
