/*
 * Payload that carries the overall license validation status sent to the client.
 */
using DORSANEX.Core.Microservice.SignalR;
using Lanlafen.DORSANEX.LicenseManagement;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class LicenseStatusChangedResponse
{
  public ValidationStatus Status { get; set; }
}
