namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System;
    using System.Linq;
    using global::DORSANEX.Core.Exceptions;

    /// <summary>
    /// One or more edited settings failed their validation; the message lists each setting name with
    /// its validation error, one per line.
    /// </summary>
    public class WrongSettingValuesException : BusinessException
    {
        public (string name, string error)[] Errors { get; }

        #region Constructors

        public WrongSettingValuesException((string name, string error)[] errors)
            : base(string.Join(Environment.NewLine, errors.Select(e => $"{e.name}: {e.error}")))
        {
            Errors = errors;
        }

        #endregion
    }
}
