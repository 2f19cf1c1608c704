/*
 * Input naming a parameter, the context it is edited in, and its redefinitions, which default to
 * an empty array.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ParameterWithRedefinitionsInputModel
  {
    public long ParameterId { get; set; }
    public ParameterSetContext Context { get; set; } = new();
    public ParameterRedefinitionBaseModel[] Redefinitions { get; set; } 
      = [];
  }
}
