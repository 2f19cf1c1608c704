namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// MediaFile model
/// </summary>
public interface IMediaFileModel : IModelWithId
{
  /// <summary>
  /// Media file description. Stores also by this name.
  /// </summary>
  public string Description { get; set; }

  /// <summary>
  /// Physical file name on server where media file is stored.
  /// </summary>
  public string FileName { get; set; }

  /// <summary>
  /// When true, the file is shown to shop floor employees in web and mobile tabs.
  /// </summary>
  public bool IsRequiredToView { get; set; }

  /// <summary>
  /// Position of the file in its owner's list, changed by MoveUp and MoveDown.
  /// </summary>
  public int Order { get; set; }
}
