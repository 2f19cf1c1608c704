/*
 * Carries the inputs of one report run: the user who started it, the filters to apply, and a
 * cancellation token that defaults to none.
 */
using System;
using System.Threading;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ExcelReportProps
  {
    public Security.UserInfo Initiator { get; set; }
    public EventLogBaseFilter[] Filters { get; private set; }
    public CancellationToken CancellationToken { get; set; } = CancellationToken.None;

    public ExcelReportProps(EventLogBaseFilter[] filters)
    {
      Filters = filters ?? throw new ArgumentNullException(nameof(Filters));
    }
  }
}
