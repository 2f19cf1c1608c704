/*
 * Editable fields of a product version, plus ExtraFields for custom values; ProductVersionFactory
 * copies only VersionNumber and VersionDescription onto the entity.
 */
using System.Collections.Generic;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProductVersionInputModel : IProductVersionInputModel, IIdContainer, IExtraFieldsModel
{
	public long Id { get; set; }
	public int VersionNumber { get; set; }
	public string VersionDescription { get; set; }
	public Dictionary<string, object> ExtraFields { get; set; } = new();
}
