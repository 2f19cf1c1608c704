/*
 * Contract for objects that carry a settable array of dependent argument configurations.
 */
namespace Lanlafen.DORSANEX.Contracts;

public interface IHasDependentArgumentsInfo
{
  DependentArgumentConfigurationInfo[] DependentArguments {get; set;}
}
