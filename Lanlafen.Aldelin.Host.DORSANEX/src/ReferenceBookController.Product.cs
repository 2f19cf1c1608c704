/*
 * Serves the product reference book: grid reads over all products, or only those whose technology
 * stages use a given piece of equipment. It also reads, creates, edits, clones and removes product
 * versions and changes their status. Grid rows are built by BuildModel, which copies a product
 * into a model and adds each product extra field by name. GetExtraFields loads the definitions
 * once per call, so every row reuses them. The equipment-based queries match a stage when it names
 * the equipment itself or one of the equipment's groups.
 */
using AutoMapper.QueryableExtensions;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.BulkOperations;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
 
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public partial class ReferenceBookController
    {
        private ExtraFieldDto[] GetExtraFields()
        {
            // Only the definitions (Item1) are kept from the extra-field entries for the Product
            // owner.
            return extraFieldsService.GetByOwnerFromDomain(ExtraFieldOwnerType.Product).Select(x => x.Item1).ToArray();
        }

        private ReferenceBookOfProductsModel BuildModel(ReferenceBookOfProducts product, ExtraFieldDto[] extraFields)
        {
            var productModel = new ReferenceBookOfProductsModel(product);
            foreach (var extraField in extraFields)
            {
                // Values are written through the model's indexer, keyed by extra-field name, with
                // one lookup per field per product.
                productModel[extraField.Name] = extraFieldsService.GetExtraFieldValue(product, extraField);
            }
            return productModel;
        }

        [HttpPost("getReferenceBookOfProductsDatas")]
        public ActionResult GetReferenceBookOfProductsDatas([FromBody] GridRequestOptions gridOptions)
        {
            var extraFields = GetExtraFields();
            // ToGridRequestResult receives the grid options and BuildModel as the mapper for each
            // product row.
            var result = dbContext.Session.Query.All<ReferenceBookOfProducts>().ToGridRequestResult(gridOptions, (ReferenceBookOfProducts product) => BuildModel(product, extraFields));
            return Request.CreateResponse(result);
        }

        [HttpPost("getReferenceBookOfProductsDatasTotalCount")]
        public int GetReferenceBookOfProductsDatasTotalCount([FromBody] GridRequestOptions gridOptions)
        {
            // Counts all products under the same grid options.
            return dbContext.Session.Query.All<ReferenceBookOfProducts>().GetCount(gridOptions);
        }

        [HttpPost("getReferenceBookOfProductsDatasByEquipmentId/{equipmentId}")]
        public ActionResult GetReferenceBookOfProductsDatasByEquipmentId(long equipmentId, [FromBody] GridRequestOptions gridOptions)
        {
            var equipment = dbContext.Session.Query.Single<Equipment>(equipmentId);
            // Starts from stage-equipment links and walks up through stage, technology version,
            // technology and product version to the product. Distinct collapses products reached
            // through several stages or technologies.
            var queryable = dbContext.Session.Query.All<TechnologyStageEquipment>().Where(stageEquipment => (stageEquipment.Equipment == equipment) ||
            (equipment.EquipmentGroups.Contains(stageEquipment.Group)))
                .Select(stageEquipment =>
                        stageEquipment.Stage.TechnologyVersion.Technology.ProductVersion.Product).Distinct();
            var extraFields = GetExtraFields();
            var result = queryable.ToGridRequestResult(gridOptions, (ReferenceBookOfProducts product) => BuildModel(product, extraFields));
            return Request.CreateResponse(result);
        }

        [HttpPost("getReferenceBookOfProductsDatasByEquipmentIdTotalCount/{equipmentId}")]
        public int GetReferenceBookOfProductsDatasByEquipmentIdTotalCount(long equipmentId, [FromBody] GridRequestOptions gridOptions)
        {
            var equipment = dbContext.Session.Query.Single<Equipment>(equipmentId);
            // Uses the same query as GetReferenceBookOfProductsDatasByEquipmentId, so the count
            // matches its rows.
            var queryable = dbContext.Session.Query.All<TechnologyStageEquipment>().Where(ts => (ts.Equipment == equipment) ||
                    (equipment.EquipmentGroups.Contains(ts.Group))).Select(ts => ts.Stage.TechnologyVersion.Technology.ProductVersion.Product).Distinct();

            return queryable.GetCount(gridOptions);
        }

        [HttpGet("getReferenceBookOfProductsRecord/{recordId}")]
        public ReferenceBookRecordModel GetReferenceBookOfProductsRecord(long recordId)
        {
            return referenceBookService.CreateReferenceBookRecordModel(typeof(ReferenceBookOfProducts), recordId, new string[]
            { 
                nameof(ReferenceBookOfProducts.Name),
                nameof(ReferenceBookOfProducts.Code),
                nameof(ReferenceBookOfProducts.Category),
                nameof(ReferenceBookOfProducts.Type),
                nameof(ReferenceBookOfProducts.Department),
                nameof(ReferenceBookOfProducts.Comment)
            });
        }

        [HttpPost("getAllowedProductVersions/{workCenterId}/{productId}")]
        public ActionResult GetAllowedProductVersions(long workCenterId, long productId, [FromBody] GridRequestOptions gridOptions)
        {
            var equipment = dbContext.Session.Query.Single<Equipment>(workCenterId);
            var product = dbContext.Session.Query.Single<ReferenceBookOfProducts>(productId);
            // At most one row results: the product's single Active version. SingleOrDefault throws
            // if more than one version is Active. The version is kept only if a stage in some
            // version of one of its technologies uses the work center directly or through one of
            // its groups.
            var activeVersion = product.Versions.SingleOrDefault(v => v.VersionStatus == Status.Active);
            if (activeVersion != null)
            {
                bool isUsedOnEquipment = activeVersion.Technologies.SelectMany(t => t.Versions).SelectMany(t => t.Stages).SelectMany(s => s.StageEquipments)
                    .Any(se => (se.Equipment == equipment) || equipment.EquipmentGroups.Contains(se.Group));
                if (!isUsedOnEquipment)
                {
                    activeVersion = null;
                }
            }
            var result = new List<SimpleProductVersionModel>();
            if (activeVersion != null)
            {
                result.Add(new SimpleProductVersionModel(activeVersion));
            }

            // Grid options are applied in memory on the list through AsQueryable, and the total
            // applies only the filter.
            var options = gridOptions.ToFilterOptions(typeof(SimpleProductVersionModel));
            if (gridOptions.RequireTotalCount != null && gridOptions.RequireTotalCount.Value)
            {
                return Request.CreateResponse(new GridRequestResult<SimpleProductVersionModel>()
                {
                    Data = result.AsQueryable().Options(options).ToArray(),
                    TotalCount = result.AsQueryable().Where(options.Filter).Count()
                });
            }
            return Request.CreateResponse(result.AsQueryable().Options(options));
        }

        [HttpGet("getProductVersions/{recordId}")]
        public VersionsOfProductTreeViewModel GetProductVersions(long recordId)
        {
            return new VersionsOfProductTreeViewModel(dbContext.Session.Query.Single<ReferenceBookOfProducts>(recordId));
        }

        [HttpGet("getProductVersion/{versionId}")]
        public ProductVersionModel GetProductVersion(long versionId)
        {
            return new ProductVersionModel(dbContext.Session.Query.Single<ProductVersion>(versionId));
        }

        [HttpPost("getProductInfo/{wcId}")]
        public string GetProductInfo(long wcId, [FromBody] string programName)
        {
            // Only the Main result is used.
            var productInfo = processingProgramEventUtil.GetSuitableProductAndControlProgramInfos(wcId, 1, programName, null).Main;
            if (productInfo.ProductVersion == null)
            {
                // With no product version an empty string is returned; otherwise the result is
                // "code:name", for example "P-10:Shaft".
                return "";
            }
            return productInfo.ProductVersion.Code + ":" + productInfo.ProductVersion.ProductName;
        }
        /// <summary>
        /// Shares its name with the POST overload above but is routed separately by its GET
        /// template and takes a product id.
        /// </summary>
        [HttpGet("GetProductInfo/{productId}")]
        public IdNameModel GetProductInfo(long productId)
        {
            var product = dbContext.Session.Query.Single<ReferenceBookOfProducts>(productId);
            return new IdNameModel { Id = product.Id, Name = product.Name };
        }

        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        [HttpPost("createProductVersion")]
        public (int, string, long) CreateProductVersion([FromBody] long productId)
        {
            // Id 0 is rejected up front. A version is created by constructing ProductVersion for
            // the product, and its number and id are returned with the product name.
            if (productId == 0)
            {
                throw new ArgumentException(nameof(productId));
            }
            var product = dbContext.Session.Query.Single<ReferenceBookOfProducts>(productId);
            var version = new ProductVersion(product);

            return (version.VersionNumber, product.Name, version.Id);
        }

        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        [HttpGet("getProductVersionEdit/{versionId}")]
        public ProductVersionEditModel GetProductVersionEdit(long versionId)
        {
            var version = dbContext.Session.Query.Single<ProductVersion>(versionId);

            var productVersionEditModel = new ProductVersionEditModel(version);
            // Extra-field values of the version are copied into the edit model after construction.
            extraFieldsService.FillDtoExtraFieldValues(productVersionEditModel, version);
            return productVersionEditModel;
        }

        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        [HttpPost("setProductVersionEdit/{versionId}")]
        public long SetProductVersionEdit(long versionId, [FromBody] ProductVersionEditModel model)
        {
            var version = dbContext.Session.Query.Single<ProductVersion>(versionId);
            // Only the number, the description and the extra fields are written; other properties
            // of the version are left as they are.
            version.VersionNumber = model.VersionNumber;
            version.VersionDescription = model.VersionDescription;
            extraFieldsService.FillDomainExtraFieldValues(version, model);
            return version.Id;
        }

        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        [HttpPost("removeProductVersion/{versionId}")]
        public int RemoveProductVersion(long versionId)
        {
            var version = dbContext.Session.Query.Single<ProductVersion>(versionId);
            // The number is read before Remove so it can still be returned once the version is
            // deleted.
            var versionNumber = version.VersionNumber;
            version.Remove();
            return versionNumber;
        }

        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        [HttpPost("cloneProductVersion/{versionId}")]
        public int CloneProductVersion(long versionId)
        {
            var version = dbContext.Session.Query.Single<ProductVersion>(versionId);
            // Extra-field values are copied only when the clone is a ProductVersion. The returned
            // number is that of the source version, not the clone.
            if (version.GetVersionClone() is ProductVersion newVersion)
            {
                extraFieldsService.CloneExtraFieldValues(newVersion, version);
            }
            return version.VersionNumber;
        }

        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        [HttpPost("setProductVersionVersionStatus/{versionId}/{versionStatus}")]
        public string SetProductVersionVersionStatus(long versionId, Status versionStatus)
        {
            var version = dbContext.Session.Query.Single<ProductVersion>(versionId);
            // Returns the display name of the status the version holds after SetVersionStatus.
            version.SetVersionStatus(versionStatus);
            return version.VersionStatus.GetName();
        }
    }
}
