/*
 * Holds the reprocessing delay, which defaults to 200 and is passed to Thread.Sleep as
 * milliseconds. After Freeze, any setter call throws, and calling Freeze a second time also
 * throws.
 */
using System;

namespace Lanlafen.Aldelin.Host.Base
{
  public class ReprocessingConfiguration
  {
    private int reprocessingDelay;
    public static readonly ReprocessingConfiguration Default;

    public bool IsFrozen { get; private set; }

    public void Freeze()
    {
      if(IsFrozen)
        throw new InvalidOperationException("Object is already frozen");
      IsFrozen = true;
    }

    private void EnsureNotFrozen()
    {
      if(IsFrozen)
        throw new InvalidOperationException("Object is frozen");
    }

    public int ReprocessingDelay
    {
      get {
        return reprocessingDelay;
      }
      set {
        EnsureNotFrozen();
        reprocessingDelay = value;
      }
    }

    /// <summary>
    /// Default is built through the constructor before it is frozen, because setting the delay on a
    /// frozen instance would throw.
    /// </summary>
    static ReprocessingConfiguration()
    {
      var nd = new ReprocessingConfiguration();
      nd.Freeze();
      Default = nd;
    }

    public ReprocessingConfiguration()
    {
      ReprocessingDelay = 200;
    }
  }
}
