/*
 * One upload of one program to one work-center channel, holding the work-center and program fields
 * it needs, including the program data, and the initiator's sid. Its progress, errors and
 * cancellation come from ProgressItem and use the feed and token source passed in, which
 * UploadPackProgress shares across a whole pack.
 */
using System;
using System.Reactive.Subjects;
using System.Threading;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;
public class UploadItem : ProgressItem {
  //WorkCenter
  public required long WorkCenterId { get; init; }
  public required string WorkCenterName { get; init; }
  public required string WorkCenterPath { get; init; }
  public required long WorkCenterServerId { get; init; }
  public required Guid WorkCenterDriverIdentifier { get; init; }
  public required int WorkCenterChannel { get; init; }
  public required string WorkCenterChannelName { get; init; }
  //ProgramItem
  public required long ProgramItemId { get; init; }
  public required ControlProgramSource ProgramItemSource { get; init; }
  public required string ProgramItemName { get; init; }
  public required string ProgramItemFileName { get; init; }
  public required byte[] ProgramItemData { get; init; }
  public required DateTimeOffset? ProgramItemModificationDate { get; init; }
  public required bool? ProgramItemDeployed { get; init; }
  public string? ProgramCategory { get; init; }
  public string? ProgramComment { get; init; }

  public required string InitiatorSid { get; set; }

  public UploadItem(Subject<ProcessNotificationItem> notificationFeed, CancellationTokenSource cancellationToken)
    : base(notificationFeed, cancellationToken) { }
}
