/*
 * Builds an upload pack from work-center entries and programs, creating one UploadItem for each
 * pairing, and derives the pack's own state and errors from the notifications those items publish.
 * Every item shares the pack's subject and cancellation source. The pack's handler therefore sees
 * each item change as it happens, and a cancelled pack token also reads as requested on every
 * item. Dispose drops the pack's subscriptions and ends the shared subject.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Linq;
using System.Threading;


namespace Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;
public class UploadPackProgress : ProgressItem, IDisposable {
  private readonly List<IDisposable> observers = new List<IDisposable>();
  public string CreatedBy { get; init; }
  public DateTimeOffset CreatedAt { get; init; }
  /// <summary>
  /// Example: work center 7 on channels 1 and 2 with three programs gives key 7 holding six items,
  /// channel 1's three first.
  /// </summary>
  public Dictionary<long, UploadItem[]> Items { get; init; }

  /// <summary>
  /// The generator gets the pack id, work-center Id, channel and program Id for each item; the
  /// constructor leaves the pack's own ItemIdentifier at Guid.Empty, which OnChanged relies on.
  /// </summary>
  public UploadPackProgress(Guid identifier, WorkCenterItem[] workCenterItems, ProgramItem[] programItems,
                            string createdBySid, DateTimeOffset createdAt, Func<Guid,long, int, long, Guid> identifierGenerator)
    : base(new Subject<ProcessNotificationItem>(), new CancellationTokenSource()) {
    PackIdentifier = identifier;
    CreatedBy = createdBySid;
    CreatedAt = createdAt;
    // Work-center entries that share an Id, for example the same center on two channels, are
    // grouped under one key.
    Items = workCenterItems.GroupBy(wc => wc.Id).ToDictionary(g => g.Key,
                                         g => g.SelectMany(wc => programItems.Select(pr => new UploadItem(notificationFeed, cancelSource) {
                                                                       PackIdentifier = identifier,
                                                                       ItemIdentifier = identifierGenerator(identifier, wc.Id, wc.Channel, pr.Id),
                                                                       WorkCenterId = wc.Id,
                                                                       WorkCenterName = wc.Name,
                                                                       WorkCenterPath = wc.Path,
                                                                       WorkCenterServerId = wc.ServerId,
                                                                       WorkCenterDriverIdentifier = wc.DriverIdentifier,
                                                                       WorkCenterChannel = wc.Channel,
                                                                       WorkCenterChannelName = wc.ChannelName,
                                                                       ProgramItemId = pr.Id,
                                                                       ProgramItemSource = pr.Source,
                                                                       ProgramItemName = pr.Name,
                                                                       ProgramItemFileName = pr.FileName,
                                                                       ProgramItemData = pr.Data,
                                                                       ProgramItemModificationDate = pr.ModificationDate,
                                                                       ProgramItemDeployed = pr.Deployed,
                                                                       InitiatorSid = createdBySid,
                                                                       ProgramCategory = pr.Category,
                                                                       ProgramComment = pr.Comment
                                                                     }))
                                                   .ToArray());
    //Формирование хода выполнения порции загрузки в зависимости от элементов прогресса
    Subscribe<ProcessNotificationItem>(OnChanged);
  }
  
  private void OnChanged(ProcessNotificationItem notification) {
    // The pack's own notifications carry its id and an empty item id and are skipped, so the
    // pack's Queue, Start, TryComplete and AddErrors calls do not re-enter this handler; an item
    // given Guid.Empty by the generator is skipped too.
    if (notification.PackIdentifier != PackIdentifier || notification.ItemIdentifier != Guid.Empty) {
      switch (notification) {
        case StateNotificationItem:
          // Prepare counts as waiting, so items not yet queued keep the pack from completing; the
          // scans see the reporting item's new state, since this runs inside its change.
          var hasQueued = Items.Values.SelectMany(x => x)
                               .Any(x => x.State is ProgressState.InQueue or ProgressState.Prepare);
          var hasRunning = Items.Values.SelectMany(x => x)
                                .Any(x => x.State is ProgressState.InProgress);

          // Example: all items are in Prepare; one queues, so the pack goes to InQueue; it starts,
          // so the pack starts; when the last item finishes with nothing waiting or running,
          // TryComplete picks Cancelled, Error or Completed. An InQueue pack with items waiting
          // but none running stays put.
          switch (State) {
            case ProgressState.Prepare when hasRunning:
              Start();
              break;
            case ProgressState.Prepare:
              Queue();
              break;
            case ProgressState.InQueue when hasRunning:
              Start();
              break;
            case ProgressState.InQueue when !hasQueued:
              TryComplete();
              break;
            case ProgressState.InProgress when hasQueued || hasRunning:
              break;
            case ProgressState.InProgress:
              TryComplete();
              break;
          }
          break;
        case ErrorsNotificationItem groupItem:
          // A pack that completes after any item error therefore ends in Error, unless its token
          // was cancelled.
          AddErrors(groupItem.Errors);
          break;
      }
    }
  }

  /// <summary>
  /// Each subscription is kept so Dispose can release it; the type filter guarantees the cast
  /// succeeds.
  /// </summary>
  public void Subscribe<T>(Action<T> action) where T : ProcessNotificationItem {
    var observer = notificationFeed.Where(x => x is T)
                                   .Subscribe(x => action((T)x));
    observers.Add(observer);
  }

  public void Dispose() {
    foreach (var observer in observers) {
      observer?.Dispose();
    }

    // Items publish into this same subject, so this also ends their feed.
    notificationFeed.Dispose();
  }
}
