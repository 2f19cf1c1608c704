/*
 * Declares one parameterless operation, UpdateReroutes, returning nothing.
 */
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using System.Net.Http;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.Microservices;

public interface IOcelotReroutsCache
{
    void UpdateReroutes();
}
