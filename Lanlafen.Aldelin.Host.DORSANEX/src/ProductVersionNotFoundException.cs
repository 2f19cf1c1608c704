namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Исключение, возникающее при невозможности найти версию продукта в БД.
    /// </summary>
    public class ProductVersionNotFoundException : global::DORSANEX.Core.Exceptions.BusinessObjectNotFoundException
    {
        /// <inheritdoc/>
        public ProductVersionNotFoundException(long objectId)
            : base(objectId, $"Product version with id '{objectId}' not found")
        {
        }
    }
}
