/*
 * Asks to copy indicators from one source work center to several destination work centers.
 */
using System.Diagnostics.CodeAnalysis;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ParameterSetIndicatorCopyingModel
  {        
    public long SourceWorkCenterId { get; set; }
    public long[] DestinationWorkCenterIds { get; set; }
  }
}
