/*
 * Defines the product reference entity: a uniquely indexed Code, a plain Name, localized Category
 * and Comment, links to a product type, department and measure unit, and a set of ProductVersion
 * records paired through their Product field. Two Update overloads copy data in: one from an edit
 * model, resolving links by Id, and one from an XML record, resolving links by name or path.
 * Version helpers find the active version and the next version number, and removal marks every
 * version as not active.
 */
#region Using Directives

using Microsoft.Extensions.Localization;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;

#endregion

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Справочник изделий
  /// </summary>
  [HierarchyRoot]
  [Index("Code", Unique = true)]
  [Title("title_referenceBookOfProducts")]
  public class ReferenceBookOfProducts :
    ReferenceBookBase,
    IHistoryOwner,
    IVersionedObject,
    IDPALocalizable<ReferenceBookOfProductsLocalization>
  {
    /// <summary>
    /// Code is unique across all products because of the class-level index on Code.
    /// </summary>
    [Field]
    [Title("title_code")]
    [NotNullOrEmptyConstraint]
    public string Code { get; set; }
    
    /// <summary>
    /// Наименование
    /// </summary>
    [Field]
    [Title("title_name")]
    [NotNullOrEmptyConstraint]
    public string Name { get; set; }
    
    [Field]
    public DORSANEXLocalizationSet<ReferenceBookOfProductsLocalization> Localizations { get; private set; }


    /// <summary>
    /// Категория
    /// </summary>
    [Title("title_category")]
    [LocalizableField]
    public string Category
    {
      get { return Localizations.Current.Category; }
      set { Localizations.Current.Category = value; }
    }

    /// <summary>
    /// Тип изделия
    /// </summary>
    [Field]
    [Title("title_type")]
    public ReferenceBookOfProductType Type { get; set; }

    /// <summary>
    /// Подразделение
    /// </summary>
    [Field]
    [Title("title_department")]
    public DORSANEXDepartment Department { get; set; }

    /// <summary>
    /// Комментарий
    /// </summary>
    [Title("title_comment")]
    [LocalizableField]
    public string Comment
    {
      get { return Localizations.Current.Comment; }
      set { Localizations.Current.Comment = value; }
    }

    /// <summary>
    /// Версии изделия
    /// </summary>
    [Field]
    [Title("title_versions")]
    [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade, PairTo = "Product")]
    public DORSANEXEntitySet<ProductVersion> Versions { get; private set; }

    [Field]
    [Title("title_measureUnit")]
    public MeasureUnit MeasureUnit { get; set; }

    public ProductVersion GetActiveVersion()
    {
      return this.GetActiveVersion<ReferenceBookOfProducts, ProductVersion>();
    }

    IVersion IVersionedObject.GetActiveVersion()
    {
      return GetActiveVersion();
    }

    IEnumerable<IVersion> IVersionedObject.Versions
    {
      get { return Versions; }
    }

    /// <summary>
    /// Takes the highest VersionNumber and adds one. With no versions, DefaultIfEmpty gives 0, so
    /// the first number is 1; versions 1, 2 and 5 give 6, so gaps are not reused.
    /// </summary>
    public int GetNextVersionNumber()
    {
      return Versions.AsEnumerable().Select(x => x.VersionNumber).DefaultIfEmpty(0).Max() + 1;
    }
    
    /// <summary>
    /// Leaves MeasureUnit untouched. Type and Department are reloaded by Id from the model, and a
    /// null in the model clears the link.
    /// </summary>
    public void Update(ReferenceBookOfProductsModel model)
    {
      Code = model.Code;
      Name = model.Name;
      Category = model.Category;
      Type = model.Type != null ? Query.Single<ReferenceBookOfProductType>(model.Type.Id) : null;
      Department = model.Department != null ? Query.Single<DORSANEXDepartment>(model.Department.Id) : null;
      Comment = model.Comment;
    }

    public void Update(ProductXml productXml)
    {
      Code = productXml.Code;
      Name = productXml.Name;
      Category = productXml.Category;
      // Single expects exactly one product type with this name, so a missing or duplicated name
      // makes this update throw.
      Type = productXml.Type != null ? Query.All<ReferenceBookOfProductType>().Single(pt => pt.Name == productXml.Type.Name) : null;
      Department = productXml.Department != null ? DORSANEXDepartment.GetDorsanexDepartmentByPath(productXml.Department.Path) : null;
      Comment = productXml.Comment;
      MeasureUnit = productXml.MeasureUnit != null ? Query.All<MeasureUnit>().Single(measureUnit => measureUnit.Name == productXml.MeasureUnit) : null;
    }

    protected override void OnRemoving()
    {
      // Base removal handling runs first, then each version is set to NotActive.
      base.OnRemoving();

      foreach (var item in Versions)
        item.SetVersionStatus(Status.NotActive);
    }

    public override string GetDisplayText()
    {
      return Name;
    }
  }
}
