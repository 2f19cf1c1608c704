/*
 * Imports a batch of products and their versions in one pass. Incoming entries are first
 * deduplicated by product code. Products whose codes are not stored yet are created, and stored
 * ones are updated only when a compared field differs or extra fields are supplied. Versions are
 * then handled the same way, matched by product code plus version number and attached to the
 * product entity recorded for that code. The version steps read the changes dictionary that the
 * product steps fill, so the product loops must run first. The result holds one mapped product per
 * distinct code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using DORSANEX.Core.ImportExport;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProductPackTasksHandler(IProductTaskService productTaskService, XmlTaskResultSerializer resultSerializer) : XmlTaskHandlerBase(resultSerializer)
{
    private readonly IProductTaskService _productTaskService = productTaskService ?? throw new ArgumentNullException(nameof(productTaskService));

    public override XmlTaskResultBase Process(XmlTaskBase task)
    {
        if (task is ProductWithVersionPackXmlTask productWithVersionPackTask)
        {
            // Maps each distinct product code to the entity that was created, updated or left
            // unchanged. The version steps look products up here, and the final result is built
            // from its values.
            var changes = new Dictionary<string, ReferenceBookOfProducts>();
            // Only the first entry per code is kept, so if two entries share code "A", the second
            // one and its version are ignored.
            var xmlProducts = productWithVersionPackTask.Products
                .GroupBy(productXml => productXml.Product.Code)
                .ToDictionary(group => group.Key, group => group.First());

            // Loads every stored product keyed by code; ToDictionary throws if two stored products
            // share a code.
            var products = Query.All<ReferenceBookOfProducts>()
                .ToDictionary(product => product.Code, product => product);

            var newProducts = new HashSet<string>(xmlProducts.Keys.Where(code => !products.ContainsKey(code)));
            var existedProducts = new HashSet<string>(xmlProducts.Keys.Where(products.ContainsKey));

            foreach (var code in newProducts)
            {
                changes[code] = _productTaskService.CreateProduct(xmlProducts[code].Product);
            }

            // Re-reads the stored products that have an incoming counterpart, with department,
            // type name and measure unit name pulled out so they can be compared against the
            // incoming data.
            var changedProducts = Query.All<ReferenceBookOfProducts>()
                .LeftJoin(
                    Query.All<ReferenceBookOfProductType>(),
                    product => product.Type,
                    productType => productType,
                    (product, productType) => new {
                        Product = product,
                        Department = product.Department,
                        ProductType = productType.Name,
                        MeasureUnit = product.MeasureUnit.Name
                    })
                .Where(item => existedProducts.Contains(item.Product.Code))
                .ToDictionary(item => item.Product.Code, item => item);

            // True when at least one compared field differs. Department is compared by Path and
            // type by Name through null-conditional access, so a department or type missing on
            // both sides counts as equal.
            var changedTypes = existedProducts.ToDictionary(code => code, code => {
                if (changedProducts[code].Product.Name == xmlProducts[code].Product.Name &&
                    changedProducts[code].Product.Comment == xmlProducts[code].Product.Comment &&
                    changedProducts[code].Product.Category == xmlProducts[code].Product.Category &&
                    changedProducts[code].Department?.Path == xmlProducts[code].Product.Department?.Path &&
                    changedProducts[code].ProductType == xmlProducts[code].Product.Type?.Name &&
                    changedProducts[code].MeasureUnit == xmlProducts[code].Product.MeasureUnit)
                {
                    return false;
                }

                return true;
            });

            foreach (var code in existedProducts)
            {
                // A non-empty ExtraFields array forces an update even when every compared field
                // matches; otherwise the stored entity is reused unchanged.
                if (changedTypes[code] || xmlProducts[code].Product.ExtraFields.Length != 0)
                {
                    changes[code] = _productTaskService.UpdateProduct(products[code], xmlProducts[code].Product);
                }
                else
                {
                    changes[code] = products[code];
                }
            }
            
            // Builds one key per product as code, two underscores, version number, e.g. code "P1"
            // with version 3 gives "P1__3". Keys are unique because the entries were already
            // deduplicated by code.
            var xmlVersions = xmlProducts.Values.ToDictionary(p => $"{p.Product.Code}__{p.Version.Number}", p => p);
            // Builds the same key for every stored product-version pair so that incoming versions
            // can be matched to stored ones.
            var versions = Query.All<ReferenceBookOfProducts>()
                .Join(
                    Query.All<ProductVersion>(),
                    pr => pr,
                    v => v.Product,
                    (pr, v) => new {code = pr.Code, version = v})
                .ToDictionary(ss => $"{ss.code}__{ss.version.VersionNumber}", ss => ss);

            var newVersions = new HashSet<string>(xmlVersions.Keys.Where(v => !versions.ContainsKey(v)));
            var existedVersions = new HashSet<string>(xmlVersions.Keys.Where(v => versions.ContainsKey(v)));

            foreach (var v in newVersions)
            {
                var code = xmlVersions[v].Product.Code;
                // changes holds an entry for every incoming code, whether just created or already
                // stored, so this lookup finds the product in either case.
                var product = changes[code];
                _productTaskService.CreateProductVersion(product, xmlVersions[v].Version);
            }

            // True when the number, status or description differ from the stored version.
            var changedVersions = existedVersions.ToDictionary(v => v, v => {
                return (versions[v].version.VersionNumber != xmlVersions[v].Version.Number ||
                    versions[v].version.VersionStatus != xmlVersions[v].Version.Status ||
                    versions[v].version.VersionDescription != xmlVersions[v].Version.Description
                );
            });

            foreach (var v in existedVersions)
            {
                if (changedVersions[v])
                {
                    var code = xmlVersions[v].Product.Code;
                    // The stored version is identified by its current number and given the
                    // incoming data; versions without differences are not touched.
                    _productTaskService.UpdateProductVersion(changes[code], versions[v].version.VersionNumber, xmlVersions[v].Version);
                }
            }

            // One result per distinct code, covering created, updated and unchanged products
            // alike.
            return new XmlTaskResultCollection(changes.Select(r => Map<XmlTaskResultProduct>(r.Value)));
        }

        throw new NotSupportedException(task.GetType().Name);
    }
}
