/*
 * Downtime reason data object, built either from the repository entity or by copying another
 * instance, with the reason type flattened into a small model. Equality and hashing use only Id.
 * Two instances with the same Id therefore match in sets and dictionaries whatever their other
 * fields hold.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [JsonExcludeTypeInfo]
  public class ReferenceBookReasonsOfDowntimeData
  {
    public long Id { get; set; }

    public string Name { get; init; } = null!;

    public DowntimeCategory Category { get; init; }

    public string Color { get; init; } = null!;

    public ReferenceBookOfDowntimeReasonTypeModel Type { get; init; } = null!;

    public bool AllowSetInAnalytics { get; init; }

    public bool AllowSetInOperator { get; init; }

    public bool IsImportant { get; init; }

    public SystemDefinedReasonOfDowntime? SystemDefinedReasonOfDowntime { get; init; }

    public int SortOrder { get; init; }

    /// <summary>
    /// Only Id is compared. Id has a public setter, so changing it while the object sits in a
    /// hash-based collection makes it unreachable there.
    /// </summary>
    public override bool Equals(object? obj) =>
      obj is ReferenceBookReasonsOfDowntimeData referenceBookReasonsOfDowntimeData &&
      referenceBookReasonsOfDowntimeData.Id == Id;

    public override int GetHashCode() =>
      Id.GetHashCode();

    public ReferenceBookReasonsOfDowntimeData(ReferenceBookReasonsOfDowntime referenceBookReasonsOfDowntime)
    {
      if (referenceBookReasonsOfDowntime is null)
      {
        throw new ArgumentNullException(nameof(referenceBookReasonsOfDowntime));
      }

      Id = referenceBookReasonsOfDowntime.Id;
      Name = referenceBookReasonsOfDowntime.Name;
      Category = referenceBookReasonsOfDowntime.ReasonCategory;
      Color = referenceBookReasonsOfDowntime.Color;
      AllowSetInAnalytics = referenceBookReasonsOfDowntime.AllowSetInAnalytics;
      AllowSetInOperator = referenceBookReasonsOfDowntime.AllowSetInOperator;
      IsImportant = referenceBookReasonsOfDowntime.IsImportant;
      SystemDefinedReasonOfDowntime = referenceBookReasonsOfDowntime.SystemDefinedReasonOfDowntime;
      SortOrder = referenceBookReasonsOfDowntime.SortOrder;
      // When the entity has no reason type, Type is left null despite the non-nullable
      // declaration, so readers of Type must allow for null.
      Type = referenceBookReasonsOfDowntime.ReasonType is not null
        ? new ReferenceBookOfDowntimeReasonTypeModel
        {
          Name = referenceBookReasonsOfDowntime.ReasonType.Name,
          InnerGuid = referenceBookReasonsOfDowntime.ReasonType.InnerGuid,
          Id = referenceBookReasonsOfDowntime.ReasonType.Id,
        }
        : null!;
    }

    public ReferenceBookReasonsOfDowntimeData(ReferenceBookReasonsOfDowntimeData referenceBookReasonsOfDowntimeModel)
    {
      if (referenceBookReasonsOfDowntimeModel is null)
      {
        throw new ArgumentNullException(nameof(referenceBookReasonsOfDowntimeModel));
      }

      Id = referenceBookReasonsOfDowntimeModel.Id;
      Name = referenceBookReasonsOfDowntimeModel.Name;
      Category = referenceBookReasonsOfDowntimeModel.Category;
      Color = referenceBookReasonsOfDowntimeModel.Color;
      // Reference copy: the new instance shares the same type model object as the source.
      Type = referenceBookReasonsOfDowntimeModel.Type;
      AllowSetInAnalytics = referenceBookReasonsOfDowntimeModel.AllowSetInAnalytics;
      AllowSetInOperator = referenceBookReasonsOfDowntimeModel.AllowSetInOperator;
      IsImportant = referenceBookReasonsOfDowntimeModel.IsImportant;
      SortOrder = referenceBookReasonsOfDowntimeModel.SortOrder;
    }

    /// <summary>
    /// The parameterless constructor lets object initializers, such as the one in the mapper
    /// expression, set the init-only properties.
    /// </summary>
    public ReferenceBookReasonsOfDowntimeData() { }
  }
}
