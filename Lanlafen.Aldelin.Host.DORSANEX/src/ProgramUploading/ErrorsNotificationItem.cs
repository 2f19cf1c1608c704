/*
 * Carries a batch of newly added error messages plus the reporting item's total error count, taken
 * when the notification is built.
 */
using System;
using System.Linq;
namespace Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;
public class ErrorsNotificationItem : ProcessNotificationItem {
  public int TotalErrorCount { get; init; }
  public string[] Errors { get; }
  public ErrorsNotificationItem(string[] errors, ProgressItem item)
    : base(item) {
    Errors = errors;
    // Counted after the item has stored the batch, so the total includes these errors.
    TotalErrorCount = item.Errors.Count();
  }
}
