/*
 * Defines a business exception for changing an extra field's state. The constructor takes the
 * current state, the requested state and any allowed states.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.DORSANEX.Host.Contracts;
    using Lanlafen.Aldelin.Host.Base;

    public class InvalidExtraFieldStateChange: BusinessException
    {

        #region Constructors

        public InvalidExtraFieldStateChange(ExtraFieldState currentState, ExtraFieldState newState, params ExtraFieldState[] allowedStates)
        {

        }

        #endregion
    }
}
