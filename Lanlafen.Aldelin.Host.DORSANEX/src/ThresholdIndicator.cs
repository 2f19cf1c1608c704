/*
 * Defines an indicator derived from a parent indicator for one threshold descriptor, with at most
 * one per parent and descriptor pair because of the unique index. The constructor copies the
 * owner, device, storage limits and value range from the parent and gives the indicator a fresh
 * GUID as its name. Update can later replace the device, limits and range, but not the parent,
 * descriptor, owner or name.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Orm.Weaving;
using DORSANEX.Core.Localization;
using System.Runtime.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [Index(nameof(Parent), nameof(ThresholdDescriptor), Unique = true)]
  [EntityType]
  public class ThresholdIndicator : Indicator
  {
    /// <summary>
    /// Both references are required twice over: by the non-nullable field and by the not-null
    /// validation constraint.
    /// </summary>
    [Field(Nullable = false)]
    [NotNullConstraint]
    [Association(OnTargetRemove = OnRemoveAction.Deny, OnOwnerRemove = OnRemoveAction.None)]
    public Indicator Parent { get; private set; }

    [Field(Nullable = false)]
    [NotNullConstraint]
    [Association(OnTargetRemove = OnRemoveAction.Deny, OnOwnerRemove = OnRemoveAction.None)]
    public ThresholdDescriptor ThresholdDescriptor { get; private set; }

    public void Update(
      Device device, int memoryStoreCountLimit, long? fileStoreDaysLimit, ValueRange valueRange)
    {
      this.Device = device;
      this.MemoryStoreCountLimit = memoryStoreCountLimit;
      this.FileStoreDaysLimit = fileStoreDaysLimit;
      this.ValueRange = valueRange;
    }

    public ThresholdIndicator(Indicator parent, ThresholdDescriptor thresholdDescriptor)
    {
      try {
        this.Parent = parent;
        this.ThresholdDescriptor = thresholdDescriptor;

        // A null parent fails here; the exception goes through InitializationError and is
        // rethrown.
        this.Owner = parent.Owner;
        this.Device = parent.Device;
        this.MemoryStoreCountLimit = parent.MemoryStoreCountLimit;
        this.FileStoreDaysLimit = parent.FileStoreDaysLimit;
        this.ValueRange = parent.ValueRange;

        // One GUID is generated and assigned to Name inside each supported culture's scope, so
        // every culture gets the same text; the scope is disposed at the end of each iteration.
        var randomName = Guid.NewGuid().ToString();
        foreach (var culture in LocalizationManager.SupportedCultures) {
          using var localizationScope = new LocalizationScope(culture);

          this.Name = randomName;
        }

        this.Initialize(typeof(ThresholdIndicator));
      } catch (Exception exception) {
        this.InitializationError(typeof(ThresholdIndicator), exception);
        throw;
      }
    }

    protected ThresholdIndicator(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    protected ThresholdIndicator(Session session, EntityState state)
      : base(session, state)
    {
    }
  }
}
