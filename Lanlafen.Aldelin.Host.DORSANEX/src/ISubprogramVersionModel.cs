/*
 * View of a subprogram version that adds a status and an uploaded-file flag to the input fields.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface ISubprogramVersionModel: IModelWithId
	{
		long SubprogramId { get; set; }
		int VersionNumber { get; set; }
		Status VersionStatus { get; set; }
		string VersionDescription { get; set; }
		string FileName { get; set; }
		FileFormat FileFormat { get; set; }
		bool IsFileUploaded { get; set; }
	}
}
