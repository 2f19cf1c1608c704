/*
 * Progress KPI source whose measured quantity is the accepted count of each output.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

[KpiBasicValueSource(Order = 20)]
public class ActualGoodProgressValue : ActualProgressBase
{
  public ActualGoodProgressValue() : base(q => q.Accepted, "actualGoodProgress")
  { }
}
