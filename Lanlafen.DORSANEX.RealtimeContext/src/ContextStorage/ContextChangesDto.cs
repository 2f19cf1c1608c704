/*
 * Transport shape for a batch of changes keyed by full node path.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree;

namespace Lanlafen.DORSANEX.RealtimeContext.ContextStorage
{
  public class ContextChangesDto
  {
    public KeyValuePair<string, NodeChange>[] Changes { get; set; }
  }
}
