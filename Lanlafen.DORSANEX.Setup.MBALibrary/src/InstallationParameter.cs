namespace Lanlafen.DORSANEX.Setup.MBALibrary;

/// <summary>
/// A single row of the installation review list. Level gives the nesting depth, so 2 marks a
/// sub-item under a level 1 entry.
/// </summary>
public class InstallationParameter
{
  /// <summary>
  /// Gets a level.
  /// </summary>
  public int Level { get; private set; }

  /// <summary>
  /// Gets a title.
  /// </summary>
  public string Title { get; private set; }

  /// <summary>
  /// Gets a value.
  /// </summary>
  public object Value { get; private set; }

  public InstallationParameter(int level, string title, object value = null)
  {
    Level = level;
    Title = title;
    Value = value;
  }
}
