/*
 * A single rule in a rule tree: signal provider, property, operator and comparison value, plus the
 * last value and current event seen.
 */
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IRule : IRuleBase
{
  SignalProviderType ProviderType { get; }
  string Name { get; }
  string PropertyName { get; }
  RuleOperator Operator { get; }
  object Value { get; }
  string DeviceName { get; }
  string IndicatorName { get; }
  Type Type { get; }
  object LastValue { get; }
  ILighweightEventInfo CurrentEventInfo { get; }
}
