/*
 * Flattens a product version and its parent product into a web model.
 */
using System;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProductModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
        public string Code { get; set; }
        public long VersionId { get; set; }
        public int Number { get; set; }
        public string Type { get; set; }
        public Status Status { get; set; }

        public ProductModel(ProductVersion productVersion)
        {
            // Id, Name, Category and Code come from the parent product; VersionId, Number and
            // Status come from the version.
            Id = productVersion.Product.Id;
            Name = productVersion.Product.Name;
            Category = productVersion.Product.Category;
            Code = productVersion.Product.Code;
            // Null when the product has no type.
            Type = productVersion.Product.Type?.GetDisplayText();
            VersionId = productVersion.Id;
            Number = productVersion.VersionNumber;
            Status = productVersion.VersionStatus;
        }

        /// <summary>
        /// The combined control-program model uses this as an empty product.
        /// </summary>
        public ProductModel()
        {
        }
    }
}
