/*
 * Models for reading change history. HistoryGridFilter adds an optional date range to the usual
 * grid request options. HistoryItemModel is one recorded change: who made it and when, which field
 * of which owner changed, and its old and new values. Most of its properties are init-only. The
 * JSON attributes let a ProgramModuleHistoryItemModel travel as a HistoryItemModel and come back
 * as the right subtype.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;
using DORSANEX.Core.Grid;
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;
using System.Runtime.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class HistoryGridFilter : GridRequestOptions
{
    public DateTimeOffset? StartDate { get; set; }

    public DateTimeOffset? EndDate { get; set; }
}

/// <summary>
/// A subtype that adds context about the program module. Every added reference except Name may be
/// null.
/// </summary>
public class ProgramModuleHistoryItemModel : HistoryItemModel
{
    public string Name { get; init; }

    public string? FileName { get; init; }

    public long? DepartmentId { get; init; }

    public string? DepartmentPath { get; init; }

    public long? ControlProgramId { get; init; }

    public long? ControlProgramVersionId { get; init; }

    public long? SubprogramId { get; init; }

    public long? SubprogramVersionId { get; init; }
}

/// <summary>
/// The NJsonSchema inheritance converter writes a discriminator naming the concrete type. On
/// reading, it uses the KnownType list to pick the class. A new subtype therefore needs its own
/// KnownType entry here.
/// </summary>
[JsonConverter(typeof(JsonInheritanceConverter))]
[KnownType(typeof(HistoryItemModel))]
[KnownType(typeof(ProgramModuleHistoryItemModel))]
public class HistoryItemModel
{
    public long Id { get; init; }

    public DateTimeOffset TimeStamp { get; init; }

    public IdNameModel User { get; init; }

    public HistoryItemType ItemType { get; init; }

    public long? OwnerId { get; init; }

    public HistoryOwner OwnerType { get; init; }

    /// <summary>
    /// Unlike most members, Value and OldValue have setters, so they can be rewritten after the
    /// item is built.
    /// </summary>
    public string? Value { get; set; }

    public string? OldValue { get; set; }

    public string? FieldName { get; init; }

    public HistoryItemValueType? FieldType { get; init; }

    public string? FieldTitle { get; init; }

    public string? AdditionalData { get; init; }

    public DorsanexDomainObjectModel? Owner { get; init; }
}
