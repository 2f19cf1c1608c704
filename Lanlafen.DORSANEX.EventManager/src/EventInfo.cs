/*
 * Common base of every event record. The constructor stores the driver and state identifiers,
 * state name, device class and number, fire time and an optional error, and these stay read-only
 * afterwards. Subclasses list their readable field names through GetFields and return values
 * through GetFieldValue, guarding each read with ThrowIfInErrorState.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.DORSANEX.EventManager
{
  public abstract class EventInfo : IServerStateEventInfo, ILighweightEventInfo
  {
    [Title("title_driverIdentifier")]
    public Guid DriverIdentifier { get; private set; }

    [Title("title_eventIdentifier")]
    public Guid DriverStateIdentifier { get; private set; }

    [Title("title_eventInfo")]
    public string StateName { get; private set; }

    [Title("title_fireTimeStamp")]
    public DateTimeOffset TimeStamp { get; private set; }

    [Title("title_eventInfoType")]
    public EventInfoType EventInfoType { get; private set; }

    [Title("title_class")]
    public DriverDeviceClass Class { get; private set; }

    [Title("title_deviceNumber")]
    public int Number { get; private set; }

    public string? Error { get; private set; }

    /// <summary>
    /// MachineStatisticsEventInfo overrides this with a value passed to its constructor.
    /// </summary>
    public virtual bool Ignore => false;

    public abstract IEnumerable<string> GetFields();

    public abstract object? GetFieldValue(string fieldName);

    protected void ThrowIfInErrorState(string fieldName)
    {
      // An empty string counts as no error, so only a non-empty Error blocks field reads. The
      // message names the state, field, state id and driver id.
      if (!string.IsNullOrEmpty(Error))
        throw new InvalidOperationException($"Can't get value of field <{StateName}>.<{fieldName}> " +
          $"(state: {DriverStateIdentifier}, driver: {DriverIdentifier}). Event has an error: {Error}");
    }

    public EventInfo(Guid driverIdentifier, Guid driverStateIdentifier, EventInfoType eventInfoType, string stateName,
      DriverDeviceClass deviceClass, int number, DateTimeOffset fireTime, string? error)
    {
      DriverIdentifier = driverIdentifier;
      DriverStateIdentifier = driverStateIdentifier;
      EventInfoType = eventInfoType;
      StateName = stateName;
      Class = deviceClass;
      Number = number;
      TimeStamp = fireTime;
      Error = error;
    }
  }
}
