/*
 * Validation contract that returns error text for a candidate setting value.
 */
namespace DORSANEX.Core.Settings;

public interface ISettingValidation
{
  string GetError(object value);
}
