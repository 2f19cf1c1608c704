namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class ProductHasNoActiveVersionException : BusinessException
    {
        #region Constructors

        /// <summary>
        /// The product name fills the resource placeholder.
        /// </summary>
        public ProductHasNoActiveVersionException(string productName)
            : base(ResourceManager.GetString("product0HasNoActiveVersion", productName))
        {
        }

        #endregion
    }
}
