/*
 * Creates one EquipmentStateRecordContext from the injected services with false and TimeSpan.Zero,
 * and returns that same instance for as long as the holder lives.
 */
using DORSANEX.Core.Services;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentStateRecordContextSingleton(
  DowntimeReasonService downtimeReasonService,
  IDateTimeOffsetProvider dateTimeOffsetProvider
) {
  public EquipmentStateRecordContext EquipmentStateRecordContext { get; } =
    new(downtimeReasonService, false, TimeSpan.Zero, dateTimeOffsetProvider);
}
