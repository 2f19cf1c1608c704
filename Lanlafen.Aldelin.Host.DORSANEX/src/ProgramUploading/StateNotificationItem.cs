/*
 * Reports one item's state change, holding its state before and after the move.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;
public class StateNotificationItem : ProcessNotificationItem {
  public ProgressState OldState { get; }
  public ProgressState NewState { get; }
  public StateNotificationItem(ProgressState oldState, ProgressState newState, ProgressItem item)
    : base(item) {
    OldState = oldState;
    NewState = newState;
  }
}
