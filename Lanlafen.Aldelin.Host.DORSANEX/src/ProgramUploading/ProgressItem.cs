/*
 * Moves one unit of upload work from Prepare through InQueue and InProgress toward Completed,
 * Error or Cancelled. It pushes a StateNotificationItem for each change and an
 * ErrorsNotificationItem for each error batch into a subject that other items may share. Each
 * transition checks the current state and just returns when the move is not allowed, so calls made
 * out of order are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;

namespace Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;
public abstract class ProgressItem {
  private readonly List<string> errorList = [];
  protected readonly Subject<ProcessNotificationItem> notificationFeed;
  protected readonly CancellationTokenSource cancelSource;
  public Guid PackIdentifier { get; init; }
  public Guid ItemIdentifier { get; init; }
  public ProgressState State { get; private set; }
  public bool IsCancellationRequested => cancelSource.IsCancellationRequested;
  public bool HasError => errorList.Any();
  public IEnumerable<string> Errors => errorList;
  /// <summary>
  /// Set only on state changes, not when errors are added, so an error notification carries the
  /// time of the last state change.
  /// </summary>
  public DateTimeOffset LastUpdated { get; private set; }

  protected ProgressItem(Subject<ProcessNotificationItem> notificationFeed,
                         CancellationTokenSource? cancelSource = default) {
    State = ProgressState.Prepare;
    LastUpdated = DateTimeOffset.Now;
    this.notificationFeed = notificationFeed;
    this.cancelSource = cancelSource ?? new CancellationTokenSource();
  }

  private void InnerChangeState(ProgressState newState) {
    var oldState = State;
    State = newState;
    LastUpdated = DateTimeOffset.Now;
    // Built after State and LastUpdated are set, so subscribers, which run during this call,
    // already see the new state.
    notificationFeed.OnNext(new StateNotificationItem(oldState, State, this));
  }

  public void AddError(string error) {
    errorList.Add(error);
    notificationFeed.OnNext(new ErrorsNotificationItem(new []{error}, this));
  }

  public void AddErrors(IEnumerable<string> errors) {
    errorList.AddRange(errors);
    notificationFeed.OnNext(new ErrorsNotificationItem(errors.ToArray(), this));
  }

  public void Queue() {
    if (State is not ProgressState.Prepare) {
      return;
    }
    InnerChangeState(ProgressState.InQueue);
  }

  public void Start() {
    if (State is not ProgressState.InQueue and not ProgressState.Prepare) {
      return;
    }
    InnerChangeState(ProgressState.InProgress);
  }

  public void Cancel() {
    if (State is ProgressState.Completed or ProgressState.Cancelled) {
      return;
    }
    cancelSource.Cancel();
    InnerChangeState(ProgressState.Cancelled);
  }

  public void TryComplete() {
    if (State is ProgressState.Cancelled) {
      return;
    }
    // The token is checked first because a shared source can be cancelled without Cancel being
    // called on this item; for example, an item with errors and a tripped token ends Cancelled,
    // not Error.
    var newState = IsCancellationRequested
                     ? ProgressState.Cancelled
                     : HasError
                       ? ProgressState.Error
                       : ProgressState.Completed;
    InnerChangeState(newState);
  }
}
