/*
 * Describes a command and, when HasParameters is set, the allowed integer range of its parameter.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class HaasNextGenerationDescriptionInfo
{
  public string Command { get; set; }

  public bool HasParameters { get; set; }

  public int ParameterMinValue { get; set; }

  public int ParameterMaxValue { get; set; }
}
