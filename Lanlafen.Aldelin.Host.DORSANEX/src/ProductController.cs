/*
 * Exposes product reference-book endpoints: single get, list, create, update and delete go through
 * the generic grid repository, while the main grid and version handling go through the product
 * service. Three grid endpoints build their own queries instead, either pairing product versions
 * with their product or collecting the products reached through equipment. Each of these queries
 * is passed to ToGridRequestResult together with a model builder, a field-name renamer, a
 * post-processor that fills extra-field values, and enum localization. Every endpoint except those
 * three also demands the reference-book management permission.
 */
#nullable enable
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[Authorize]
	[Route("api/[controller]")]
	public class ProductController : Controller
	{
		/// <summary>
		/// Gives direct query access to the ORM session for the hand-built grid queries; the
		/// repository-backed endpoints do not use it.
		/// </summary>
		private readonly IDatabaseContext dbContext;
		private readonly IGridDtoRepository<ProductViewModel, ProductInputModel> repository;
		private readonly IExtraFieldsService extraFieldsService;
		private readonly IProductService productService;

		public ProductController(
			IDatabaseContext dbContext, 
			IGridDtoRepository<ProductViewModel, ProductInputModel> repository, 
			IExtraFieldsService extraFieldsService,
			IProductService productService)
		{
			this.dbContext = dbContext;
			this.repository = repository;
			this.extraFieldsService = extraFieldsService;
			this.productService = productService;
		}

		[HttpGet("{id}/get")]
		[Demand(DORSANEXPermission.ManageReferenceBooks)]
		public ProductViewModel Get(long id)
		{
			return repository.Get(id);
		}

		[HttpGet("list")]
		[Demand(DORSANEXPermission.ManageReferenceBooks)]
		public ProductViewModel[] List()
		{
			return repository.Get().ToArray();
		}

		[HttpPost("create")]
		[Demand(DORSANEXPermission.ManageReferenceBooks)]
		public ProductViewModel Create([FromBody] ProductInputModel model)
		{
			return repository.Add(model);
		}

		[HttpPost("update")]
		[Demand(DORSANEXPermission.ManageReferenceBooks)]
		public ProductViewModel Update([FromBody] ProductInputModel model)
		{
			return repository.Update(model);
		}

		[HttpPost("{id}/delete")]
		[Demand(DORSANEXPermission.ManageReferenceBooks)]
		public void Delete(long id)
		{
			repository.Delete(id);
		}

		[HttpGet("extraFieldSchema")]
		[Demand(DORSANEXPermission.ManageReferenceBooks)]
		public IEnumerable<ExtraFieldModel> ExtraFieldSchema()
		{
			return ExtraFieldSchemaHelper.GetExtraFieldSchema(extraFieldsService, ExtraFieldOwnerType.Product);
		}

		[HttpPost("grid")]
		[Demand(DORSANEXPermission.ManageReferenceBooks)]
		public GridRequestResult<ProductGridModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
		{
			return productService.GetGrid(gridRequestOptions);
		}

		[HttpPost("{id}/addVersion")]
		[Demand(DORSANEXPermission.ManageReferenceBooks)]
		public ProductVersionViewModel AddVersion(long id)
		{
			return productService.AddNewVersion(id);
		}

		[HttpGet("{id}/versions")]
		[Demand(DORSANEXPermission.ManageReferenceBooks)]
		public ProductVersionViewModel[] Versions(long id)
		{
			return productService.GetVersions(id);
		}

		[HttpPost("getActiveProductGridRecords")]
		public GridRequestResult<ProductGridRootModel> GetActiveProductGridRecords([FromBody] GridRequestOptions gridOptions)
		{
			// The builder, renamer and post-processor passed here are the ones for the
			// product-with-version root, and the compiler picks the matching post-processor
			// overload from the tuple element types.
			return GetActiveProductGridQuery().ToGridRequestResult(gridOptions, BuildProductGridModel, ProductWithVersionGridRenamer, ProductGridPostprocessorAction, EnumExtensions.GetLocalization);
		}

		[HttpPost("{productId}/getActiveVersionsGridRecords")]
		public GridRequestResult<ProductGridRootModel> GetActiveVersionsByProductGridRecords(
			long productId,
			[FromBody] GridRequestOptions gridOptions)
		{
			// The product filter is added after the active-status filter, so only active versions
			// of the given product are returned, and a product without active versions gives an
			// empty result.
			return GetActiveProductGridQuery()
				.Where(x => x.Product.Id == productId)
				.ToGridRequestResult(gridOptions, BuildProductGridModel, ProductWithVersionGridRenamer, ProductGridPostprocessorAction, EnumExtensions.GetLocalization);
		}

		private IQueryable<ProductGridRootEntity> GetAllProductGridQuery()
		{
			// Starts from versions and left-joins products on each version's Product reference, so
			// every row is one version and Product may be null when no product matches;
			// BuildProductGridModel and the post-processor null-check Product for that reason.
			return dbContext.Session.Query.All<ProductVersion>().LeftJoin(
				dbContext.Session.Query.All<ReferenceBookOfProducts>(),
				left => left.Product,
				right => right,
				(left, right) => new ProductGridRootEntity() {Product = right, ProductVersion = left});
		}

		private IQueryable<ProductGridRootEntity> GetActiveProductGridQuery()
		{
			return GetAllProductGridQuery()
				.Where(c => c.ProductVersion.VersionStatus == Status.Active);
		}

		/// <summary>
		/// Builds the product part only when the join found a product and otherwise leaves it null,
		/// while the version part is always built because each row starts from a version.
		/// </summary>
		private ProductGridRootModel BuildProductGridModel(ProductGridRootEntity rootEntity)
		{
			return new ProductGridRootModel()
			{
				Product = rootEntity.Product != null ? BuildProductGridModel(rootEntity.Product) : null,
				ProductVersion = BuildProductVersionGridModel(rootEntity.ProductVersion)
			};
		}

		/// <summary>
		/// Maps client field paths of the combined grid to entity property paths; for example,
		/// product.typeName becomes Product.Type.Name and productVersion.versionStatus becomes
		/// ProductVersion.VersionStatus.
		/// </summary>
		private readonly Dictionary<string, string> productWithVersionGridRenamer = new Dictionary<string, string>()
		{
			{ "product.id", "Product.Id" },
			{ "product.name", "Product.Name" },
			{ "product.code", "Product.Code" },
			{ "product.category", "Product.Category" },
			{ "product.typeName", "Product.Type.Name" },
			{ "product.comment", "Product.Comment" },
			{ "product.departmentName", "Product.Department.Name" },
			{ "productVersion.id", "ProductVersion.Id" },
			{ "productVersion.name", "ProductVersion.Name" },
			{ "productVersion.versionDescription", "ProductVersion.VersionDescription" },
			{ "productVersion.versionNumber", "ProductVersion.VersionNumber" },
			{ "productVersion.versionStatus", "ProductVersion.VersionStatus" },
		};

		/// <summary>
		/// Flattens type and department to their id and name and copies the measure unit's name and
		/// symbol, and each null reference yields null fields instead of throwing.
		/// </summary>
		private ProductGridExtendedModel BuildProductGridModel(ReferenceBookOfProducts product)
		{
			return new ProductGridExtendedModel()
			{
				Id = product.Id,
				Name = product.Name,
				Code = product.Code,
				Comment = product.Comment,
				Category = product.Category,
				TypeId = product.Type?.Id,
				TypeName = product.Type?.Name,
				DepartmentId = product.Department?.Id,
				DepartmentName = product.Department?.Name,
				MeasureUnit = product.MeasureUnit != null ? new MeasureUnitBaseModel()
				{
					Name = product.MeasureUnit.Name,
					Symbol = product.MeasureUnit.Symbol
				} : null,
			};
		}

		private ProductVersionGridModel BuildProductVersionGridModel(ProductVersion productVersion)
		{
			return new ProductVersionGridModel()
			{
				Id = productVersion.Id,
				Name = productVersion.Name,
				VersionDescription = productVersion.VersionDescription,
				VersionNumber = productVersion.VersionNumber,
				VersionStatus = productVersion.VersionStatus
			};
		}

		/// <summary>
		/// Checks the fixed table first; otherwise it only recapitalises the root of extra-field
		/// paths, so product.extraFields.weight becomes Product.extraFields.weight, and any other
		/// name passes through unchanged.
		/// </summary>
		private string ProductWithVersionGridRenamer(string fieldName)
		{
			if (productWithVersionGridRenamer.TryGetValue(fieldName, out var mappedName))
			{
				return mappedName;
			}

			fieldName = fieldName.Replace("product.extraFields.",
				"Product.extraFields.");
			fieldName = fieldName.Replace("productVersion.extraFields.",
				"ProductVersion.extraFields.");
			return fieldName;
		}

		private void ProductGridPostprocessorAction((ProductGridRootEntity gridRoot, ProductGridRootModel model)[] arg)
		{
			// Product extra fields are filled only where a product exists, and version extra fields
			// only where a version exists.
			extraFieldsService
				.FillDomainExtraFieldValues(arg.Where(c => c.gridRoot.Product != null)
				.Select(x => (x.gridRoot.Product, x.model.Product)));
			extraFieldsService.FillDomainExtraFieldValues(arg.Where(c => c.gridRoot.ProductVersion != null)
				.Select(x => (x.gridRoot.ProductVersion, x.model.ProductVersion)));
		}

		[HttpPost("getProductByEquipmentsGridRecords")]
		public GridRequestResult<ProductGridExtendedModel> GetProductByEquipmentsGridRecords([FromBody] EquipmentIdsAndGridOptions equipmentIdsAndGridOptions)
		{
			// A null body, a null id list or an empty id list short-circuits to an empty page with
			// a zero count, without running a query.
			if (equipmentIdsAndGridOptions?.EquipmentIds == null || !equipmentIdsAndGridOptions.EquipmentIds.Any())
			{
				return new GridRequestResult<ProductGridExtendedModel>()
				{
					Data = Array.Empty<ProductGridExtendedModel>(),
					TotalCount = 0
				};
			}

			// This call uses the product-only builder, renamer and post-processor, because this
			// query yields products without versions.
			return GetProductByEquipmentsGridQuery(equipmentIdsAndGridOptions.EquipmentIds).ToGridRequestResult(equipmentIdsAndGridOptions.GridOptions,
				BuildProductGridModel, ProductWithoutVersionGridRenamer, ProductGridPostprocessorAction, EnumExtensions.GetLocalization);
		}

		private IQueryable<ReferenceBookOfProducts> GetProductByEquipmentsGridQuery(long[] equipmentIds)
		{
			// A stage-equipment row matches when its own equipment id is in the list or when its
			// group has a work centre with a listed id. Each match is followed through stage,
			// technology version, technology and product version to the product, and Distinct
			// keeps a product only once even when several stages lead to it.
			return dbContext.Session.Query.All<TechnologyStageEquipment>()
				.Where(ts => ts.Equipment != null && equipmentIds.Contains(ts.Equipment.Id)
				             || ts.Group != null && ts.Group.WorkCentres.Any(wc => equipmentIds.Contains(wc.Id)))
				.Select(ts => ts.Stage.TechnologyVersion.Technology.ProductVersion.Product)
				.Distinct();
		}

		private void ProductGridPostprocessorAction(
			(ReferenceBookOfProducts domain, ProductGridExtendedModel model)[] arg)
		{
			// Unlike the combined-grid overload, this one applies no null filter and passes every
			// domain and model pair on.
			extraFieldsService
				.FillDomainExtraFieldValues(arg.Select(c => (c.domain, c.model)));
		}

		private readonly Dictionary<string, string> productWithoutVersionGridRenamer = new Dictionary<string, string>()
		{
			{ "typeName", "Type.Name" },
			{ "departmentName", "Department.Name" },
		};

		/// <summary>
		/// Only typeName and departmentName are rewritten to navigation paths; other names,
		/// including extra-field paths, pass through as given.
		/// </summary>
		private string ProductWithoutVersionGridRenamer(string fieldName)
		{
			if (productWithoutVersionGridRenamer.TryGetValue(fieldName, out var mappedName))
			{
				return mappedName;
			}

			return fieldName;
		}
	}
}
