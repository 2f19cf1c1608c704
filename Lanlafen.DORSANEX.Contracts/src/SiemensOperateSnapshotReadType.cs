/*
 * Modes for reading snapshot items: one by one, all at once, or by subscription; OneByOne is the
 * default.
 */
namespace Lanlafen.DORSANEX.Contracts;

public enum SiemensOperateSnapshotReadType
{
  OneByOne,
  All,
  Subscription
}
