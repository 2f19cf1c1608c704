/*
 * Backs a combined product and control-program form: it pages product versions for grids, builds a
 * plain-text summary of what submitting the form would create or reuse, and reports code and name
 * clashes. All data is read from the ORM session on the injected database context, and no action
 * writes anything. GetResultTitle looks up existing records to predict version numbers and
 * statuses, and formats each record's fields through AddReferenceBookToResult with localized
 * labels and property captions. Both grid actions convert grid options to filter options, apply
 * them to a query, map rows to models, and optionally add a total counted with the filter alone.
 */
using System;
using System.Linq;
using System.Net;
using AutoMapper;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [Authorize]
  [Route("api/[controller]")]
  public class ProductsAndControlProgramsController : Controller
  {
    private readonly IDatabaseContext dbContext;
    private readonly ITechnologyBuilder technologyDataService;
    private readonly ITitleService titleService;
    private readonly IEquipmentDataService equipmentDataService;
    private readonly ILocalizationService<LocalizationResources> localizer;
    private readonly ReferenceBookService referenceBookService;

    public ProductsAndControlProgramsController(
      IDatabaseContext dbContext,
      ITechnologyBuilder technologyDataService,
      ITitleService titleService,
      IEquipmentDataService equipmentDataService,
      ILocalizationService<LocalizationResources> localizer,
      ReferenceBookService referenceBookService)
    {
      this.dbContext = dbContext;
      this.technologyDataService = technologyDataService
                                   ?? throw new ArgumentNullException("technologyDataService");
      this.titleService = titleService ?? throw new ArgumentNullException("titleService");
      this.equipmentDataService = equipmentDataService;
      this.localizer = localizer ?? throw new ArgumentNullException("localizer");
      this.referenceBookService = referenceBookService ?? throw new ArgumentNullException("referenceBookService");
    }

    [HttpPost("getProductVersions/{productId}")]
    public ActionResult GetProductVersions(
      [FromBody] GridRequestOptions gridOptions,
      [FromRoute] long productId)
    {
      // Only the versions of the product named in the route are queried; the grid options never
      // reach other products' versions.
      IQueryable<ProductVersion> versions = dbContext.Session.Query.Single<ReferenceBookOfProducts>(productId).Versions;
      // The filter options are built against ProductVersionModel, the type the rows are mapped to.
      var options = gridOptions.ToFilterOptions(typeof(ProductVersionModel));
      var result = versions
        .Options(options)
        .Select(cpv => new ProductVersionModel(cpv)).ToArray();

      // TotalCount reapplies only the filter to the unfiltered versions, so any paging in the
      // options does not shrink it; it counts every matching version, not just the rows in Data.
      if (gridOptions.RequireTotalCount.HasValue && gridOptions.RequireTotalCount.Value)
        return RequestHelper.CreateResponse(Request, HttpStatusCode.OK,
          new GridRequestResult<ProductVersionModel>
          {
            Data = result,
            TotalCount = versions.Where(options.Filter).Count()
          });

      // Without a requested total the bare array is returned, so the response shape depends on
      // RequireTotalCount.
      return RequestHelper.CreateResponse(Request, HttpStatusCode.OK, result);
    }

    [HttpPost("getResultTitle")]
    public string GetResultTitle([FromBody] SimpleProductAndControlProgtamModel model)
    {
      // An invalid or missing model yields this text as the title instead of an HTTP error.
      if (!ModelState.IsValid || model == null)
      {
        return "Model is invalid";
      }

      var title = string.Empty;
      string filesTitle = null;
      // Starts empty so the groups heading is still printed, with no entries, when no product is
      // given.
      var groups = new ReferenceBookOfGroupOfWorkingCenters[0];
      if (model.Product != null)
      {
        // An Id of 0 marks a record that does not exist yet.
        title += (model.Product.Id != 0
                    ? localizer.Translate("existedProduct")
                    : localizer.Translate("newProduct")) + ":";
        title = AddReferenceBookToResult(title, model.Product);
        // Defaults for a brand-new product: its first version is number 1 and Active.
        var versionNumber = 1;
        var status = Status.Active;
        var allGroups = dbContext.Session.Query.All<ReferenceBookOfGroupOfWorkingCenters>();
        // Each requested group id must match exactly one group; Single throws otherwise and the
        // request fails.
        groups = model.GroupIds.Select(groupId => allGroups.Single(g => g.Id == groupId)).ToArray();

        if (model.Product.Id != 0)
        {
          // A chosen existing version is described as it stands.
          if (model.ProductVersionId != null && model.ProductVersionId != 0)
          {
            var version = dbContext.Session.Query.Single<ProductVersion>(model.ProductVersionId);
            versionNumber = version.VersionNumber;
            status = version.VersionStatus;
          }
          else
          {
            // Otherwise a new version of the existing product is predicted: the product supplies
            // the next number, and the status is NotActive if any version is already Active, else
            // Active.
            var product = dbContext.Session.Query.Single<ReferenceBookOfProducts>(model.Product.Id);
            versionNumber = product.GetNextVersionNumber();
            status = product.Versions.Any(v => v.VersionStatus == Status.Active)
              ? Status.NotActive
              : Status.Active;
          }
        }

        title += "\n";
        title += "\n" + (model.ProductVersionId != null && model.ProductVersionId != 0
                      ? localizer.Translate("existedProductVersion")
                      : localizer.Translate("newProductVersion")) + ":";
        title += $"\n    {titleService.GetCaption(typeof(ProductVersion), "VersionNumber")}: {versionNumber}";
        title += "\n    " + titleService.GetCaption(typeof(ProductVersion), "VersionStatus") + ": " +
                 status.GetName();


        if (filesTitle != null)
        {
          title += "\n" + filesTitle;
        }

        title += "\n";
      }
      if (model.ControlProgram != null)
      {
        title += "\n" + (model.ControlProgram.Id != 0
                      ? localizer.Translate("existedProgram")
                      : localizer.Translate("newProgram")) + ":";
        title = AddReferenceBookToResult(title, model.ControlProgram);
        // Same prediction as for products, but no existing program version can be chosen, so the
        // heading always reads as a new version.
        var versionNumber = 1;
        var status = Status.Active;
        if (model.ControlProgram.Id != 0)
        {
          var program = dbContext.Session.Query.Single<ReferenceBookOfControlPrograms>(model.ControlProgram.Id);
          versionNumber = program.GetNextVersionNumber();
          status = program.Versions.Any(v => v.VersionStatus == Status.Active)
            ? Status.NotActive
            : Status.Active;
        }

        title += "\n";
        title += "\n" + localizer.Translate("newProgramVersion") + ":";
        title += $"\n    {titleService.GetCaption(typeof(VersionOfControlProgram), "VersionNumber")}: {versionNumber}";
        title += "\n    " + titleService.GetCaption(typeof(VersionOfControlProgram), "VersionStatus") + ": " +
                 status.GetName();
        // Release count, file format and file name fill localized templates; a null file name
        // prints as empty.
        title += "\n    " + localizer.Translate("releaseCountX", model.NumberOfProducts);
        title += "\n    " + localizer.Translate("fileFormatX", model.FileFormat.GetName());
        title += "\n    " + localizer.Translate("fileX",  model.FileName ?? string.Empty);

        title += "\n";
      }

      // The equipment and group lists are printed whether or not a product or program was given;
      // Equipments must not be null or the loop throws.
      title += "\n" + localizer.Translate("equipments") + ":";
      var equipments = model.Equipments;
      foreach ( var equipment in equipments)
      {
        title += "\n    - " + equipment.Name;
      }

      title += "\n" + localizer.Translate("workCentersGroups");
      foreach (var equipmentGroup in groups)
      {
        title += "\n    - " + equipmentGroup.Name;
      }

      return title;
    }

    [HttpPost("getErrors")]
    public string GetErrors([FromBody] SimpleProductAndControlProgtamModel model) 
    {
      if (!ModelState.IsValid || model == null)
      {
        return "Model is invalid";
      }

      // Messages accumulate so both clashes can be reported, one per line; an empty result means
      // no clash.
      var messages = string.Empty;
      if (model.Product != null)
      {
        // The product record must carry exactly one field named Code whose value is a string, or
        // Single or the cast throws.
        var code = (string)model.Product.Fields.Single(f => f.Name == "Code").Value;
        var data = dbContext.Session.Query.All<ReferenceBookOfProducts>();
        // When editing, the record itself is excluded, so keeping its own code is not a clash.
        if (model.Product.Id != 0) {
          data = data.Where(p => p.Id != model.Product.Id);
        }
        if (data.Any(p => p.Code == code)) 
        {
          messages += localizer.Translate("productWithCodeXAlreadyExists", code);
        }
      }
      if (model.ControlProgram != null) 
      {
        var name = (string)model.ControlProgram.Fields.Single(f => f.Name == "Name").Value;
        var data = dbContext.Session.Query.All<ReferenceBookOfControlPrograms>();
        if (model.ControlProgram.Id != 0) {
          data = data.Where(p => p.Id != model.ControlProgram.Id);
        }
        if (data.Any(p => p.Name == name))
        {
          // A newline is added only when a product message already precedes this one.
          if (!string.IsNullOrEmpty(messages))
          {
            messages += '\n';
          }
          messages += localizer.Translate("programWithNameXAlreadyExists", name);
        }
      }

      return messages;
    }

    /// <summary>
    /// Appends one indented "Caption: value" line per field; for example a Simple field captioned
    /// Code with value 42 adds a newline, four spaces and "Code: 42".
    /// </summary>
    private string AddReferenceBookToResult(string result, ReferenceBookRecordModel model)
    {
      foreach (var field in model.Fields)
      {
        var value = "";
        switch(field.FieldType) 
        {
          case FieldType.Simple:
            value = field.Value?.ToString() ?? string.Empty;
            break;
          case FieldType.Entity:
            // Entity fields show the display text held in their type model rather than the stored
            // value.
            value = ((EntityFieldTypeModel)field.FieldTypeModel).Text;
            break;
          case FieldType.Enum:
            // The enum value is looked up in the lookup's data source; duplicate keys make
            // ToDictionary throw, and a value absent from the lookup throws KeyNotFoundException.
            var dictonary = ((EnumFieldTypeModel)field.FieldTypeModel).Lookup.DataSource.ToDictionary(ds => ds.Key, ds => ds.Value);           
            value = dictonary[field.Value];
            break;

        }
        // Entity and Enum text can be null, and this keeps the line as "Caption: " instead.
        if (value == null)
          value = "";

        result += "\n    " + field.Caption +": "+ value;


      }
      return result;
  }
    [HttpPost("getProductWithVersions")]
    public ActionResult GetProductWithVersions([FromBody] GridRequestOptions gridOptions)
    {
      // Every product version of every product is queried, so each grid row is one version, shown
      // together with its product.
      var productVersion = dbContext.Session.Query.All<ProductVersion>();
      // The mapper redirects ProductModel's product columns, in capitalized or lower-case form, to
      // paths through the version's Product; for example "type" becomes "Product.Type.Name", and
      // other names pass unchanged.
      var options = gridOptions.ToFilterOptions(typeof(ProductModel), name => {
        switch(name) {
          case "Name":
          case "name":
            return "Product.Name";
          case "Category":
          case "category":
            return "Product.Category";
          case "Code":
          case "code":
            return "Product.Code";
          case "Type":
          case "type":
            return "Product.Type.Name";
          default:
            return name;
        }      
      });
      var result = productVersion
        .Options(options)
        .Select(cpv => new ProductModel(cpv))
        .ToArray();

      // Same total-count rule as GetProductVersions: the filter alone, over all product versions.
      if (gridOptions.RequireTotalCount.HasValue && gridOptions.RequireTotalCount.Value)
        return RequestHelper.CreateResponse(Request, HttpStatusCode.OK,
          new GridRequestResult<ProductModel>
          {
            Data = result,
            TotalCount = productVersion.Where(options.Filter).Count()
          });

      return RequestHelper.CreateResponse(Request, HttpStatusCode.OK, result);
    }
  }
}
