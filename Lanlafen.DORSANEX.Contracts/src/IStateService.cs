namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// The server states (named groups of items), as 047's StateServiceGrpc serves them.
/// </summary>
[DiscoverableService]
public interface IStateService
{
  StateConfigurationInfo[] GetStates();
  StateConfigurationInfo GetState(Guid stateIdentifier);
  void AddState(StateConfigurationInfo stateConfigurationInfo);
  void RemoveState(Guid stateIdentifier);
}
