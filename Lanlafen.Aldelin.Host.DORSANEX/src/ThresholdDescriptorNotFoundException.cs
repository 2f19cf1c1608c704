/*
 * Defines a not-found exception for a missing threshold descriptor, using the localized
 * "thresholdDescriptorNotFound" resource text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class ThresholdDescriptorNotFoundException: BusinessObjectNotFoundException
    {
        #region Constructors

        public ThresholdDescriptorNotFoundException()
            : base(ResourceManager.GetString("thresholdDescriptorNotFound"))
        {

        }

        #endregion
    }
}
