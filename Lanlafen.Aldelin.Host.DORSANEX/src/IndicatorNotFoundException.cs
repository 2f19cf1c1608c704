/*
 * Defines a not-found exception for a missing indicator, using the localized "indicatorNotFound"
 * resource text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class IndicatorNotFoundException: BusinessObjectNotFoundException
    {
        #region Constructors

        public IndicatorNotFoundException()
            : base(ResourceManager.GetString("indicatorNotFound"))
        {

        }

        #endregion
    }
}
