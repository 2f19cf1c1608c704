/*
 * Validation rule with fluent setters for lower and upper long bounds.
 */
namespace DORSANEX.Core.Settings;

public interface IIntegerRule : ISettingValidation
{
  IIntegerRule WithMinimalValue(long value);
  IIntegerRule WithMaximalValue(long value);
}
