/*
 * Mutable state of one uploaded file in an upload session: id, names, format, content hash, the
 * incoming file model, the result item, and the saved version id, which is null until set.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class UploadData : IControlProgramUploadModel
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string FileName { get; set; }
    public FileFormat FileFormat { get; set; }
    public FileModel InModel { get; set; }
    public ControlProgramUploadResultItem OutModel { get; set; }
    public ulong Hash { get; set; }
    public long? SavedVersionId { get; set; }
}
