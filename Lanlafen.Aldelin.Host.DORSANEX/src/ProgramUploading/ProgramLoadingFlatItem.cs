/*
 * Mutable flat record of one upload entry: pack and item ids, state and errors, alongside the
 * work-center, channel and program fields that UploadItem carries, minus its server id, driver
 * identifier and program data. The deployed flag is non-nullable here, and Author defaults to an
 * empty string.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;

public class ProgramLoadingFlatItem {
    public required Guid Identifier { get; set; }
    public required Guid PackIdentifier { get; set; }
    public required ProgressState State { get; set; }
    public required string[] Errors { get; set; }
    public required long WorkCenterId { get; set; }
    public required int Channel { get; set; }
    public required string ChannelName { get; set; }
    public required string WorkCenterName { get; set; }
    public required string WorkCenterPath { get; set; }
    public required long ProgramItemId { get; set; }
    public required string ProgramItemName { get; set; }
    public required string ProgramItemFileName { get; set; }
    public required ControlProgramSource ProgramItemSource { get; set; }
    public required DateTimeOffset? ProgramItemModificationDate { get; set; }
    public required bool ProgramItemIsDeployed { get; set; }
    public string? ProgramCategory { get; set; }
    public string? ProgramComment { get; set; }
    public DateTimeOffset TimeStamp { get; set; }
    public string Author { get; set; } = string.Empty;
}
