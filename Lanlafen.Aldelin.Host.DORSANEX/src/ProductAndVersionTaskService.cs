/*
 * Applies product and product-version changes described by XML import models to domain entities,
 * looking products up by code through XmlTaskHelper. Creation and update methods copy XML values
 * onto the entity, then pass the XML's extra fields, keyed by name, to the extra fields service.
 * Removal deactivates before removing. A version created without XML becomes Active only when the
 * product has none active, and setting the last version's status first deactivates every active
 * version. String-based overloads resolve the product and delegate to entity-based ones.
 */
using System.Linq;
using DORSANEX.Core.DO;
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <inheritdoc cref="IProductTaskService" />
public class ProductAndVersionTaskService : IProductTaskService
{
    private readonly IExtraFieldsService extraFieldService;

    public ProductAndVersionTaskService(IExtraFieldsService extraFieldService)
    {
        this.extraFieldService = extraFieldService;
    }

    /// <inheritdoc />
    public ReferenceBookOfProducts CreateProduct(ProductXml productXml)
    {
        var product = new ReferenceBookOfProducts();
        // Update copies the XML's fields first. Category and Comment are then assigned inside the
        // callback passed to LocalizationManager.ExecuteForSupportedLanguages, not set once
        // directly.
        product.Update(productXml);

        LocalizationManager.ExecuteForSupportedLanguages(() =>
        {
            product.Category = productXml.Category;
            product.Comment = productXml.Comment;
        });

        // ToDictionary throws if two extra fields in the XML share a Name.
        extraFieldService.FillExtraFields(product, productXml.ExtraFields.ToDictionary(f => f.Name, f => f.Value));

        return product;
    }

    public ReferenceBookOfProducts UpdateProduct(string oldCode, ProductXml productXml)
    {
        // The product is found by its old code, since the XML may carry a new one.
        var product = XmlTaskHelper.GetProductOrThrow(oldCode);

        return UpdateProduct(product, productXml);
    }

    public ReferenceBookOfProducts UpdateProduct(ReferenceBookOfProducts product, ProductXml productXml)
    {
        product.Update(productXml);
        extraFieldService.FillExtraFields(product, productXml.ExtraFields.ToDictionary(f => f.Name, f => f.Value));

        return product;
    }

    /// <inheritdoc />
    public ReferenceBookOfProducts CreateOrUpdateProduct(ProductXml productXml)
    {
        // GetProduct, unlike GetProductOrThrow, lets a missing code fall through to creation.
        var product = XmlTaskHelper.GetProduct(productXml.Code);
        if (product is null)
        {
            product = CreateProduct(productXml);
        }
        else
        {
            // An existing product is rewritten only when its name, comment, category, department
            // path, type name or measure unit name differs. The null-conditional access makes two
            // missing departments compare equal.
            if (NeedUpdate(product, productXml))
            {
                product.Update(productXml);
            }
        }

        // Extra fields are filled on both branches, so a newly created product has them filled
        // twice, once inside CreateProduct.
        extraFieldService.FillExtraFields(product, productXml == null ? null : productXml.ExtraFields.ToDictionary(f => f.Name, f => f.Value));

        return product;
    }

    /// <inheritdoc />
    public void RemoveProduct(string code)
    {
        var product = XmlTaskHelper.GetProductOrThrow(code);

        // All versions are set NotActive before the product itself is removed.
        foreach (var productVersion in product.Versions)
        {
            productVersion.SetVersionStatus(Status.NotActive);
        }

        product.Remove();
    }

    /// <inheritdoc />
    public ProductVersion CreateProductVersion(string productCode, ProductVersionXml version)
    {
        var product = XmlTaskHelper.GetProductOrThrow(productCode);

        return CreateProductVersion(product, version);
    }

    public ProductVersion CreateProductVersion(ReferenceBookOfProducts product, ProductVersionXml version)
    {
        var productVersion = new ProductVersion(product);

        if (version == null)
        {
            // Without XML, the new version becomes Active only if the product has no Active
            // version. For example, versions 1 Active and 2 NotActive leave the new version at its
            // default status.
            if (!product.Versions.Any(v => v.VersionStatus == Status.Active))
            {
                productVersion.SetVersionStatus(Status.Active);
            }
        }
        else
        {
            productVersion.Update(version);
        }

        extraFieldService.FillExtraFields(productVersion, version == null ? null : version.ExtraFields.ToDictionary(f => f.Name, f => f.Value));

        return productVersion;
    }

    public ProductVersion UpdateProductVersion(string productCode, int oldVersionNumber, ProductVersionXml version)
    {
        var product = XmlTaskHelper.GetProductOrThrow(productCode);

        return UpdateProductVersion(product, oldVersionNumber, version);
    }

    /// <inheritdoc />
    public ProductVersion UpdateProductVersion(ReferenceBookOfProducts product, int oldVersionNumber, ProductVersionXml version)
    {
        var productVersion = XmlTaskHelper.GetProductVersionOrThrow(product, oldVersionNumber);

        if (NeedUpdate(productVersion, version))
        {
            // When the number, status or description differs, the status is reset to NotActive and
            // Update then applies the XML values; unchanged versions keep their status.
            productVersion.SetVersionStatus(Status.NotActive);
            productVersion.Update(version);
        }

        // Extra fields are filled even when nothing else changed, and version is dereferenced
        // here, so it must not be null.
        extraFieldService.FillExtraFields(productVersion, version.ExtraFields.ToDictionary(f => f.Name, f => f.Value));

        return productVersion;
    }

    /// <inheritdoc />
    public ProductVersion CreateOrUpdateLastProductVersionStatus(string productCode, Status status)
    {
        ProductVersion lastVersion = null;

        var product = XmlTaskHelper.GetProductOrThrow(productCode);

        // The last version is the one with the highest VersionNumber. When the product has no
        // versions, a new one is created through the string overload.
        lastVersion = product.Versions
               .OrderByDescending(v => v.VersionNumber)
               .FirstOrDefault();
        lastVersion ??= CreateProductVersion(productCode, null);

        var oldActiveVersions = product.Versions.Where(v => v.VersionStatus == Status.Active);
        // Deactivation runs before the final assignment, so a last version that was itself Active
        // still ends with the requested status. Example: versions 1 Active and 3 NotActive, with
        // Active requested, leave 1 NotActive and 3 Active.
        foreach (var version in oldActiveVersions)
        {
            version.SetVersionStatus(Status.NotActive);
        }

        lastVersion.SetVersionStatus(status);

        return lastVersion;
    }

    /// <inheritdoc />
    public ProductVersion CreateOrUpdateProductVersion(string productCode, ProductVersionXml version)
    {
        var product = XmlTaskHelper.GetProductOrThrow(productCode);

        return CreateOrUpdateProductVersion(product, version);
    }

    public ProductVersion CreateOrUpdateProductVersion(ReferenceBookOfProducts product, ProductVersionXml version)
    {
        ProductVersion productVersion;

        if (version == null)
        {
            productVersion = CreateProductVersion(product, null);
        }
        else
        {
            var versionNumber = version.Number;

            // SingleOrDefault throws if two versions share the number. A match is updated;
            // otherwise a version is created from the XML.
            productVersion = product.Versions.SingleOrDefault(v => v.VersionNumber == version.Number);

            productVersion = productVersion != null ?
                                 UpdateProductVersion(product, versionNumber, version) :
                                 CreateProductVersion(product, version);
        }

        // The delegated calls already fill extra fields when XML is given, so this fill repeats
        // the same values.
        extraFieldService.FillExtraFields(productVersion, version == null ? null : version.ExtraFields.ToDictionary(f => f.Name, f => f.Value));

        return productVersion;
    }

    /// <inheritdoc />
    public void RemoveProductVersion(string productCode, int versionNumber)
    {
        var product = XmlTaskHelper.GetProductOrThrow(productCode);

        // Single throws when no version, or more than one, has that number.
        var version = product.Versions.Single(v => v.VersionNumber == versionNumber);
        version.SetVersionStatus(Status.NotActive);
        version.Remove();
    }

    /// <summary>
    /// Determines whether product needs update
    /// </summary>
    private static bool NeedUpdate(ReferenceBookOfProducts product, ProductXml productXml) => product.Name != productXml.Name
                                 || product.Comment != productXml.Comment
                                 || product.Category != productXml.Category
                                 || product.Department?.Path != productXml.Department?.Path
                                 || product.Type?.Name != productXml.Type?.Name
                                 || product.MeasureUnit?.Name != productXml.MeasureUnit;

    /// <summary>
    /// Determines whether product version needs update
    /// </summary>
    private static bool NeedUpdate(ProductVersion version, ProductVersionXml versionXml) => version.VersionNumber != versionXml.Number
                                 || version.VersionStatus != versionXml.Status
                                 || version.VersionDescription != versionXml.Description;
}
