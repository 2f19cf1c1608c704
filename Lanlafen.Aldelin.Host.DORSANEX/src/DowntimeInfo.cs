/*
 * Downtime details attached to one EquipmentStateRecord. The unique index on Record allows at most
 * one DowntimeInfo per record. Each instance holds a stop class and a set of DowntimeReason
 * entities paired back through DowntimeReason.DowntimeInfo.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [Index("Record", Unique = true)]
  [Title("title_downtimeInfo")]
  [EntityType]
  public class DowntimeInfo : DORSANEXDomainObject
  {
    #region Fields

    /// <summary>
    /// The private setter means the record can only be set by the public constructor.
    /// </summary>
    [Field]
    [Title("title_record")]
    [Association(OnOwnerRemove = OnRemoveAction.Deny, OnTargetRemove = OnRemoveAction.Clear)]
    public EquipmentStateRecord Record { get; private set; }

    [Field]
    [Title("title_stopClass")]
    public DowntimeStopClass StopClass { get; set; }

    [Field]
    [Title("title_downtimeReasons")]
    [Association(PairTo = nameof(Lanlafen.Aldelin.Host.DORSANEX.DowntimeReason.DowntimeInfo), OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
    public EntitySet<DowntimeReason> DowntimeReasons { get; private set; }
    #endregion

    #region Ctor's
    public DowntimeInfo(EquipmentStateRecord record)
    {
      try
      {
        // A null record throws ArgumentNullException, which the catch reports through
        // InitializationError and rethrows.
        Record = record ?? throw new ArgumentNullException(nameof(record));
        // New instances start in the general production downtime class until a caller changes it.
        StopClass = DowntimeStopClass.GeneralProductionDowntime;

        Initialize(typeof(DowntimeInfo));
      }
      catch (Exception e)
      {
        InitializationError(typeof(DowntimeInfo), e);
        throw;
      }
    }

    /// <summary>
    /// Unlike the public constructor, this one sets neither Record nor StopClass.
    /// </summary>
    private DowntimeInfo(Session session)
    : base(session)
    {
      try
      {
        Initialize(typeof(DowntimeInfo));
      }
      catch (Exception e)
      {
        InitializationError(typeof(DowntimeInfo), e);
        throw;
      }
    }
    #endregion
  }
}
