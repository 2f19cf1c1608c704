/*
 * Defines a business exception for starting a job when no control program version is set.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System;
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class CannotStartJobVersionOfControlProgramIsNotSetException : BusinessException
    {
        #region Constructors

        /// <summary>
        /// The operation name is the only value inserted into the localized
        /// "cannotStartJobVersionOfControlProgramIsNotSet" text.
        /// </summary>
        public CannotStartJobVersionOfControlProgramIsNotSetException(String operationName)
            : base(ResourceManager.GetString("cannotStartJobVersionOfControlProgramIsNotSet", operationName))
        {

        }

        #endregion
    }
}
