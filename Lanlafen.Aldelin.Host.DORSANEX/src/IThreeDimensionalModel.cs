using DORSANEX.Core.Contracts;
using DORSANEX.Core.Settings;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Adds corrections and the stored original file to the base 3D model.
/// </summary>
public interface IThreeDimensionalModel : IThreeDimensionalModelBaseModel
{
	ThreeDimensionalModelCorrections? Corrections { get; set; }

	ThreeDimensionalModelFile? OriginalModelFile { get; set; }
}

public interface IThreeDimensionalModelBaseModel : IModelWithId
{
	string? Name { get; set; }

	string? Description { get; set; }
}

/// <summary>
/// Input side of a 3D model; file name and bytes travel together when a new file is uploaded.
/// </summary>
public interface IThreeDimensionalModelInputModel : IIdContainer, IExtraFieldsModel
{
	string Name { get; set; }

	string Description { get; set; }

	ThreeDimensionalModelCorrections? Corrections { get; set; }

	/// <summary>
	/// Gets or sets a name of 3d model original file with its extension.<br />
	/// Value can have non English symbols and spaces, so it is highly recommended to encode it.
	/// </summary>
	string? OriginalModelFileName { get; set; }

	/// <summary>
	/// Raw model file contents; null means no file is sent.
	/// </summary>
	byte[]? FileData { get; set; }
}
