/*
 * Holds an immutable structural unit whose three properties must all be set at creation.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class StructuralUnitModel
{
  public required long Id { get; init; }
  
  public required string Name { get; init; }

  public required bool IsRoot { get; init; }
}
