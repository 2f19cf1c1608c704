/*
 * View shape produced by MediaFileMapper, with file name and description defaulting to empty
 * strings.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO;
using DORSANEX.Core.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MediaFileViewModel : IIdContainer, IMediaFileModel
{
    public long Id { get; set; }

    public string FileName { get; set; } =  string.Empty;

    public string Description { get; set; } = string.Empty;

    public bool IsRequiredToView { get; set; }

    public int Order { get; set; }
}
