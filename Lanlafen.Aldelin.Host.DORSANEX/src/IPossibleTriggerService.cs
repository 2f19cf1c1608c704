namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Lists the signal triggers that can be offered to rules.
/// </summary>
public interface IPossibleTriggerService
{
  /// <summary>
  /// Retrieves all possible signal triggers.
  /// </summary>
  /// <returns>all possible signal triggers.</returns>
  IEnumerable<SignalTriggerInfo> GetAll();
}
