/*
 * Input and read shapes of a value range, a named span from Min to Max with a colormap; the two
 * carry the same fields and differ only in their base interfaces.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IValueRangeInputModel : IIdContainer, IExtraFieldsModel
{
	string Name { get; set; }

	ValueRangeColormapModel Colormap { get; set; }

	double Min { get; set; }

	double Max { get; set; }
}

public interface IValueRangeModel : IModelWithId
{
	string Name { get; set; }

	ValueRangeColormapModel Colormap { get; set; }

	double Min { get; set; }

	double Max { get; set; }
}
