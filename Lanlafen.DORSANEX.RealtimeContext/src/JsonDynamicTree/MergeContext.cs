/*
 * Collects the results of one merge: change records by path, rule violations, and a running count
 * of registrations.
 */
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree
{
  public class MergeContext
  {
    public readonly MergeRules RuleSet;
    public readonly Dictionary<string, NodeChange> ChangesMade;
    public readonly List<MergeRuleViolation> Warnings;
    public int ChangesRegistered { get; private set; }

    public void RegisterChange(string path, NodeChange newRecord)
    {
      // A second change at the same path is chained onto the first record and still counted, so
      // ObjectNode can detect child changes by comparing the count.
      if (ChangesMade.TryGetValue(path, out var nodeChange))
      {
        nodeChange.AppendChange(newRecord);
      }
      else
        ChangesMade.Add(path, newRecord);
      ChangesRegistered++;
    }

    public MergeContext(MergeRules ruleSet)
    {
      RuleSet = ruleSet;
      ChangesMade = new Dictionary<string, NodeChange>();
      Warnings = new List<MergeRuleViolation>();
    }
  }
}
