/*
 * Describes one magazine place: its magazine and place numbers, the tool in it, the tool state and
 * its cutting edges, with public setters filled in after construction. Like MagazineEventInfo it
 * has no named fields, so GetFieldValue always throws.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.DORSANEX.EventManager
{
  [Title("title_magazinePlaceEventInfo")]
  [EventName("MagazinePlace")]
  public class MagazinePlaceEventInfo : EquipmentsEventInfo
  {
    public int MagazineNumber { get; set; }
    public int PlaceNumber { get; set; }
    public int ToolNumber { get; set; }
    public string ToolIdent { get; set; }
    public ToolState State { get; set; }
    /// <summary>
    /// Starts as an empty array, so readers need no null check unless a caller assigns null.
    /// </summary>
    public ToolEdge[] Edges { get; set; } = Array.Empty<ToolEdge>();

    public override IEnumerable<string> GetFields()
      => Array.Empty<string>();

    public override object GetFieldValue(string fieldName)
    {
      ThrowIfInErrorState(fieldName);
      throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field");
    }

    public MagazinePlaceEventInfo(Guid driverIdentifier, Guid driverStateIdentifier, DateTimeOffset fireTime,
      DriverDeviceClass deviceClass, int number, string? error = null)
      : base(driverIdentifier, driverStateIdentifier, EventInfoType.MagazinePlace, "MagazinePlace",
        deviceClass, number, fireTime, error)
    {
    }
  }

  public class ToolEdge
  {
    public int Number { get; private set; }
    public int Type { get; private set; }
    public ToolEdgeMonitoring[] Monitoring { get; private set; }
    public string Parameters { get; private set; }

    public ToolEdge(int number, int type, ToolEdgeMonitoring[] monitoring, string p)
    {
      Number = number;
      Type = type;
      // A null monitoring array is rejected with ArgumentNullException; an empty one is accepted.
      Monitoring = monitoring ?? throw new ArgumentNullException(nameof(monitoring));
      Parameters = p;
    }
  }

  /// <summary>
  /// Plain data holder for one monitoring type on an edge: pre-warning limit, remaining and desired
  /// values, all doubles with no range checks.
  /// </summary>
  public class ToolEdgeMonitoring
  {
    public ToolMonitoringType Type { get; set; }
    public double PreWarning { get; set; }
    public double Remaining { get; set; }
    public double Desired { get; set; }
  }
}
