/*
 * The possible outcomes of evaluating a condition: Pass, Fail or Ignore.
 */
namespace DORSANEX.Kpi.Runtime.Dataflow
{
    public enum ConditionResult
    {
        Pass,
        Fail,
        Ignore
    }
}
