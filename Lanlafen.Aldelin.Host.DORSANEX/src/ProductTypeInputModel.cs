/*
 * Write-side product-type DTO carrying the id, the name the factory requires, and an extra-fields
 * dictionary that starts empty.
 */
using System.Collections.Generic;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ProductTypeInputModel : IProductTypeInputModel, IIdContainer, IExtraFieldsModel
  {
    public long Id { get; set; }
    public string Name { get; set; }
    public Dictionary<string, object> ExtraFields { get; set; } = new();
  }
}
