/*
 * Small shapes for product types and versions: the type model copies id and name when it is built,
 * and the two version models hold either product details or only id and number.
 */
using DORSANEX.Core.DO;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ReferenceBookOfProductTypeModel(ReferenceBookOfProductType type)
{
	public string Name { get; set; } = type.Name;
	public long Id { get; set; } = type.Id;
}

public class SimpleProductVersion
{
	public required long Id { get; set; }
	public required int VersionNumber { get; set; }
	public required long ProductId { get; set; }
	public required string ProductName { get; set; }
	/// <summary>
	/// Recomputed on every read: ProductName "Bolt" with VersionNumber 3 gives "Bolt #3".
	/// </summary>
	public string ProductVersionName => $"{ProductName} #{VersionNumber}";
	public required string Code { get; set; }
	public MeasureUnitBaseModel MeasureUnit { get; set; }
}

public class SimpleProductVersionModel
{
	public long Id { get; set; }
	public int Number { get; set; }

	public SimpleProductVersionModel(ProductVersion productVersion)
	{
		Id = productVersion.Id;
		Number = productVersion.VersionNumber;
	}
}
