using System;

namespace DORSANEX.CommonServices.SessionExecutor
{
  /// <summary>
  /// The configuration of reprocessing.
  /// </summary>
  public class ReprocessingConfiguration
  {
    /// <summary>
    /// Gets/sets value indicating whether the developer can change values of the instance. Default is false.
    /// </summary>
    public bool IsFrozen { get; private set; }

    /// <summary>
    /// Freeze this instance, so the developer will not be able to change the values of properties of the instance.
    /// </summary>
    public void Freeze()
    {
      // Freezing twice throws, so a caller can tell whether it was the one that froze the
      // instance.
      if (IsFrozen) {
        throw new InvalidOperationException("Object is already frozen");
      }
      IsFrozen = true;
    }

    private void EnsureNotFrozen()
    {
      if (IsFrozen) {
        throw new InvalidOperationException("Object is frozen");
      }
    }

    private int reprocessingDelay;

    /// <summary>
    /// Gets or sets the delay before reprocessing, in milliseconds.
    /// </summary>
    /// <exception cref="InvalidOperationException">Object is frozen</exception>
    public int ReprocessingDelay
    {
      get { return reprocessingDelay; }
      set
      {
        // Once frozen the value can no longer change, which keeps the shared Default from being
        // altered by one caller for all others.
        EnsureNotFrozen();
        reprocessingDelay = value;
      }
    }

    /// <summary>
    /// Gets default config.
    /// </summary>
    public static readonly ReprocessingConfiguration Default;

    /// <summary>
    /// Default is frozen before it is published, so no code can ever see it in a writable state.
    /// </summary>
    static ReprocessingConfiguration()
    {
      var defaultConfig = new ReprocessingConfiguration();
      defaultConfig.Freeze();
      Default = defaultConfig;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ReprocessingConfiguration"/> class.
    /// </summary>
    public ReprocessingConfiguration()
    {
      // The setter runs here on a new, unfrozen instance, so this never throws.
      ReprocessingDelay = 200;
    }
  }
}
