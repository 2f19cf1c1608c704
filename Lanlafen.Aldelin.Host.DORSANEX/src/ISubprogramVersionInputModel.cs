/*
 * Input for a subprogram version with the parent subprogram id, the version number, a description,
 * and the file name and format.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ISubprogramVersionInputModel: IIdContainer, IExtraFieldsModel
    {
        long SubprogramId { get; set; }
        int VersionNumber { get; set; }
        string VersionDescription { get; set; }
        string FileName { get; set; }
        FileFormat FileFormat { get; set; }
    }
}
