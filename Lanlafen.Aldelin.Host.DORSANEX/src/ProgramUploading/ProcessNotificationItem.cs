/*
 * Base for progress notifications: copies the pack id, item id and last-update time from the
 * reporting item at construction, so later changes to that item do not alter them.
 */
using System;
namespace Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;
public abstract class ProcessNotificationItem {
  public Guid PackIdentifier { get; init; }
  public Guid ItemIdentifier { get; init; }
  public DateTimeOffset TimeStamp { get; }
  protected ProcessNotificationItem(ProgressItem item) {
    PackIdentifier = item.PackIdentifier;
    ItemIdentifier = item.ItemIdentifier;
    TimeStamp = item.LastUpdated;
  }
}
