/*
 * Converts between RuleOperator values and their one-character symbols, the same six that
 * PossibleTriggerService offers. The two switches are inverses, so a symbol from ToSymbolString
 * maps back to the same value. Anything else throws NotImplementedException.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class SignalEnumExtensions
{
    public static string ToSymbolString(this RuleOperator ruleOperator)
    {
        return ruleOperator switch
        {
            RuleOperator.Equal => "=",
            RuleOperator.LessThan => "<",
            RuleOperator.LessThanOrEqual => "≤",
            RuleOperator.GreaterThan => ">",
            RuleOperator.GreaterThanOrEqual => "≥",
            RuleOperator.NotEqual => "≠",
            _ => throw new NotImplementedException()
        };
    }
    
    public static RuleOperator OperatorToEnum(this RuleDto ruleDto)
    {
        // Symbols must match exactly, so ASCII forms such as "<=" or "!=" throw.
        return ruleDto.Operator switch
        {
            "=" => RuleOperator.Equal,
            "<" => RuleOperator.LessThan,
            "≤" => RuleOperator.LessThanOrEqual,
            ">" => RuleOperator.GreaterThan,
            "≥" => RuleOperator.GreaterThanOrEqual,
            "≠" => RuleOperator.NotEqual,
            _ => throw new NotImplementedException($"Rule operator '{ruleDto.Operator}' is not implemented"),
        };
    }
}
