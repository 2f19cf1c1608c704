/*
 * Configuration of one magazine place: the base device configuration plus a place number tagged
 * with DeviceAttribute.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.ConsoleCompiler.Contracts;
using Lanlafen.DORSANEX.IpcRoutine;

namespace Lanlafen.DORSANEX.Common;

public interface IMagazinePlaceConfiguration : IDeviceConfigurationBase
{
    [DeviceAttribute("Place Number")] int PlaceNumber { get; }

}
