/*
 * Parameter view model extended with its redefinitions, which default to an empty array.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ParameterWithRedefinitionsViewModel : ParameterViewModel
  {
    public ParameterRedefinitionBaseModel[] Redefinitions { get; set; }
      = [];
  }
}
