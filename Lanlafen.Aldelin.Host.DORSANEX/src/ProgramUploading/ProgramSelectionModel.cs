/*
 * Mutable description of a program offered for selection: the Id and Source pair that ProgramItem
 * uses, a required name and file name, plus optional deployment flag, date, department, category,
 * comment and channel.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;

public class ProgramSelectionModel {
    public long Id { get; set; }
    public ControlProgramSource Source { get; set; }
    public required string Name { get; set; }
    public required string FileName { get; set; }
    public bool? Deployed { get; set; }
    public DateTimeOffset? FileModificationDate { get; set; }
    public string? Department { get; set; }
    public string? Category { get; set; }
    public string? Comment { get; set; }
    public int? Channel { get; set; }
}
