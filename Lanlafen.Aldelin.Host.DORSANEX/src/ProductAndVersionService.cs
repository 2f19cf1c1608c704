/*
 * Serves product and product-version operations over the database session. The version methods
 * load an entity by id, then create, clone or change it. They return it mapped to a
 * ProductVersionViewModel and throw a localized error when the mapper yields null. GetGrid builds
 * a grid of products by left-joining every product to its active versions, then maps each row to a
 * ProductGridModel with its extra field values. The extra fields service copies values onto clones
 * and supplies grid values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Localization;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <inheritdoc cref="IProductService" />
public class ProductAndVersionService : IProductService
{
	private readonly IExtraFieldsService extraFieldsService;
	private readonly IDatabaseContext dbContext;
	private readonly IMapperBase<ProductVersion, ProductVersionViewModel> productVersionMapper;

    public ProductAndVersionService(IExtraFieldsService extraFieldsService, IDatabaseContext dbContext, IMapperBase<ProductVersion, ProductVersionViewModel> productVersionMapper)
    {
        this.extraFieldsService = extraFieldsService;
        this.dbContext = dbContext;
        this.productVersionMapper = productVersionMapper;
    }

    public ProductVersionViewModel AddNewVersion(long productId)
    {
        // Single loads the product by id. The new version is built from it and only mapped here,
        // with no explicit save step in this method.
        var product         = dbContext.Session.Query.Single<ReferenceBookOfProducts>(productId);
		var currentProductVersion = new ProductVersion(product);
        return productVersionMapper.Map(currentProductVersion) ?? throw new Exception(ResourceManager.GetString("errorWhilePerformingOperation"));
	}

	/// <summary>
	/// Maps and returns the clone; when GetVersionClone yields something
	/// other than a ProductVersion, the clone's extra fields are left uncopied.
	/// </summary>
	public ProductVersionViewModel CloneVersion(long versionId)
    {
        var version = dbContext.Session.Query.Single<ProductVersion>(versionId);
        var clonedVersion = version.GetVersionClone() as ProductVersion;

        if (clonedVersion != null)
        {
            // Extra field values are copied from the source version onto the clone before mapping.
            extraFieldsService.CloneExtraFieldValues(clonedVersion, version);
        }

        // A null clone and a null mapping both end in the same localized exception.
        return (clonedVersion == null ? null : productVersionMapper.Map(clonedVersion)) ?? throw new Exception(ResourceManager.GetString("errorWhilePerformingOperation"));
	}

	public ProductVersionViewModel ActivateVersion(long versionId)
    {
		var version = dbContext.Session.Query.Single<ProductVersion>(versionId);
        // The status is changed on the loaded entity itself, and this method does not touch the
        // product's other versions.
        version.SetVersionStatus(Status.Active);
        return productVersionMapper.Map(version) ?? throw new Exception(ResourceManager.GetString("errorWhilePerformingOperation"));
	}

	public ProductVersionViewModel DeactivateVersion(long versionId)
    {
		var version = dbContext.Session.Query.Single<ProductVersion>(versionId);
        version.SetVersionStatus(Status.NotActive);
        return productVersionMapper.Map(version) ?? throw new Exception(ResourceManager.GetString("errorWhilePerformingOperation"));
	}

	public ProductVersionViewModel[] GetVersions(long productId)
	{
        var product = dbContext.Session.Query.Single<ReferenceBookOfProducts>(productId);

		// Versions are mapped one by one; a single null mapping throws, and no partial array is
		// returned.
		var result = product.Versions
            .AsEnumerable()
            .Select(version =>
            {
                var test = productVersionMapper.Map(version);

                return test ?? throw new Exception(ResourceManager.GetString("errorWhilePerformingOperation"));
			})
            .ToArray();

		return result;
	}

	public GridRequestResult<ProductGridModel> GetGrid(GridRequestOptions gridRequestOptions)
    {
        // Translates grid field names into query member paths. "Active" stays as is. Names
        // starting with Type or Department lose their dots, so "Department.Name" becomes
        // "DepartmentName" and matches the projected column. Any other name, e.g. "code", becomes
        // "Product." followed by CamelCaseRenamer's result.
        string FieldRenamer(string fieldName)
        {
            return fieldName.Equals("Active", StringComparison.OrdinalIgnoreCase) ? fieldName :
                fieldName.StartsWith("Type", StringComparison.OrdinalIgnoreCase)
                || fieldName.StartsWith("Department", StringComparison.OrdinalIgnoreCase) ?
                fieldName.Replace(".", "") : "Product." + GridRequestProcessor.CamelCaseRenamer(fieldName);
        }

        var allProducts = dbContext.Session.Query.All<ReferenceBookOfProducts>();
        // Only Active versions take part in the join, so the projected Active flag is true exactly
        // when a product has a matching active version.
        var activeVersions = dbContext.Session.Query.All<ProductVersion>()
                                      .Where(version => version.VersionStatus == Status.Active);

        IQueryable<ReferenceBookOfProducts> leftSource = allProducts;
        IEnumerable<ProductVersion> rightSource = activeVersions;
        Expression<Func<ReferenceBookOfProducts, ReferenceBookOfProducts>> leftKey = left => left;
        Expression<Func<ProductVersion, ReferenceBookOfProducts>> rightKey = right => right.Product;

        // The left join keeps products without an active version by pairing them with a null right
        // side. The nullable id casts let such rows carry null Type and Department ids.
        var result = leftSource.LeftJoin(
                rightSource,
                leftKey,
                rightKey,
                (left, right) => new
                {
                    Product = left,
                    Active = right != null,
                    left.Category,
                    left.Comment,
                    TypeId = (long?)left.Type.Id,
                    TypeName = left.Type.Name,
                    DepartmentId = (long?)left.Department.Id,
                    DepartmentName = left.Department.Name,
                });


        // Product-owned extra fields are fetched and materialized once, then reused for every grid
        // row instead of being queried per row.
        var extraFields = extraFieldsService.GetByOwnerFromDomain(ExtraFieldOwnerType.Product).ToArray();

		return result.ToGridRequestResult(
            gridRequestOptions, item =>
             {
                 var product = item.Product;

                 // Type and Department are rebuilt from the projected nullable ids, where a null
                 // id gives a null model. MeasureUnit is read from the product entity and becomes
                 // a name-and-symbol model, or null when absent.
                 var gridModel = new ProductGridModel
                 {
                     Id = product.Id,
                     Code = product.Code,
                     Name = product.Name,
                     Category = item.Category,
                     Comment = item.Comment,
                     Active = item.Active,
                     Type = item.TypeId == null ? null : new IdNameModel { Id = item.TypeId.Value, Name = item.TypeName },
                     Department = item.DepartmentId == null ?
                                     null :
                                     new IdNameModel { Id = item.DepartmentId.Value, Name = item.DepartmentName },
                     MeasureUnit = product.MeasureUnit is null ?
                                     null :
                                     product.MeasureUnit is var measureUnit ?
                                     new MeasureUnitBaseModel { Name = measureUnit.Name, Symbol = measureUnit.Symbol } : null,
                 };

                 // Each extra field's value is stored under the field's Name; the second
                 // deconstructed element is ignored.
                 foreach (var (extraField, _) in extraFields)
                 {
                     gridModel.ExtraFields[extraField.Name] = extraFieldsService.GetExtraFieldValue(product, extraField);
                 }
                 
                 return gridModel;
             }, FieldRenamer);
    }
}
