/*
 * Resolves grid descriptors by id from a lookup that the constructor fills from every injected
 * descriptor.
 */
using System.Collections.Generic;
using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class GridDataService : IGridDataService
  {
    /// <summary>
    /// The dictionary is static, so all instances share it. Each construction adds or overwrites
    /// entries, and a later descriptor with the same Id replaces an earlier one.
    /// </summary>
    private static readonly Dictionary<string, IGridDescriptor> descriptors = new Dictionary<string, IGridDescriptor>();

    public IGridDescriptor GetGridDescriptor(string gridId)
    {
      // An unknown gridId throws KeyNotFoundException from the indexer.
      return descriptors[gridId];
    }

    public GridDataService(IEnumerable<IGridDescriptor> gridDescriptors)
    {
      foreach (var gridDescriptor in gridDescriptors)
        descriptors[gridDescriptor.Id] = gridDescriptor;
    }
  }
}
