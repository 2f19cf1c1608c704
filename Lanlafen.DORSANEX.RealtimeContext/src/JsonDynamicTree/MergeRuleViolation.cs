/*
 * Records which rule blocked a change at which full path, storing both as interned strings.
 */
namespace Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree
{
  public readonly struct MergeRuleViolation
  {
    public string FullName { get; }
    public string ViolatedRule { get; }

    public MergeRuleViolation(string fullName, MergeRules violatedRule)
    {
      FullName = string.Intern(fullName);
      ViolatedRule = string.Intern(violatedRule.ToString());
    }
  }
}
