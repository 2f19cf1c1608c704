/*
 * Carries one indicator reading: its id, name, timestamp and untyped value, plus an optional
 * device class and device number.
 */
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorDataInfo
{
    public long Id { get; set; }
    public string Name { get; set; }
    public DateTimeOffset DateTime { get; set; }
    public object Value { get; set; }
    public DriverDeviceClass? DeviceClass { get; set; }
    public int? DeviceNumber { get; set; }
}
