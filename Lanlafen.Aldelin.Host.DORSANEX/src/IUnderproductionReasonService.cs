/*
 * Input and read shapes of an underproduction reason; SortOrder is nullable on input, but the read
 * model's int always holds a value.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IUnderproductionReasonInputModel : global::DORSANEX.Core.Contracts.IIdContainer, IExtraFieldsModel
{
	string Name { get; set; }

	string Color { get; set; }

	int? SortOrder { get; set; }
}

public interface IUnderproductionReasonModel : IModelWithId
{
	string Name { get; set; }

	string Color { get; set; }

	int SortOrder { get; set; }
}
