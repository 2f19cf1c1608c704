using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Media file edit model to be used for saving changes.
/// There should be either <see cref="IMediaFileInputModel.FileData"/> or <see cref="IMediaFileInputModel.FileName"/> in case of modification.
/// </summary>
public interface IMediaFileInputModel : IIdContainer
{
  /// <summary>
  /// Gets or sets owner ID.
  /// </summary>
  public long OwnerId { get; set; }

  /// <summary>
  /// Gets or sets description.
  /// </summary>
  public string Description { get; set; }

  /// <summary>
  /// Gets or sets the file name with its extension.
  /// </summary>
  public string FileName { get; set; }

  /// <summary>
  /// Gets a file data bytes. 
  /// <remarks>May be null if file should not be changed.</remarks>
  /// </summary>
  public byte[] FileData { get; set; }

  /// <summary>
  /// Gets a flag indicating that file should be shown in web and mobile application tabs to be viewed by shop floor employees.
  /// </summary>
  public bool IsRequiredToView { get; set; }

}
