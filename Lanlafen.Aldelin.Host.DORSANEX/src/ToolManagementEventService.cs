/*
 * Forwards tool and magazine events to the ToolManagement microservice as JSON POST requests. The
 * service address is looked up once in the constructor through a scoped settings service. When
 * none is registered, each handler only writes a fixed log entry and returns. Otherwise each
 * handler stamps the given equipment ids onto the event object, and PostAsync appends the endpoint
 * path to the base URI and sends the serialized body through the injected microservice client. The
 * logger is static and shared by all instances.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Common;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Aldelin.Host.Base;
using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ToolManagementEventService : IToolManagementEventService
  {
    /// <summary>
    /// Fixed entry logged when no service URI was found, shared by every instance.
    /// </summary>
    private static readonly LogEntryKey microserviceNotRegistered = new("Microservice <ToolManagement> not registered");
    private readonly bool microserviceIsRegistered;
    private readonly Uri baseUri;
    private readonly IMicroserviceClient client;
    /// <summary>
    /// Created by the first instance only; the logger and time provider passed to later instances
    /// are not used for it.
    /// </summary>
    private static ComplexLogger<LogarithmicLogReference> logger;

    public ToolManagementEventService(
      IInScopeExecutor<IMicroserviceSettingsService> executor,
      IMicroserviceClient client,
      ILogger<ToolManagementEventService> logger,
      IDateTimeOffsetProvider timeProvider)
    {
      if (ToolManagementEventService.logger == null) {
        ToolManagementEventService.logger = new ComplexLogger<LogarithmicLogReference>(logger, new LogarithmicLogWithReference(), timeProvider);
      }

      Uri microserviceUri = null;
      // TryGetFirstMicroserviceUri runs inside the executor's read scope and writes the URI into
      // the captured local; the returned flag decides all later behaviour.
      microserviceIsRegistered = executor.ExecuteRead(service => service.TryGetFirstMicroserviceUri("ToolManagement", out microserviceUri));
      baseUri = microserviceUri;
      this.client = client;

      if (microserviceIsRegistered)
        ToolManagementEventService.logger.Reset();
    }

    public async Task HandleEventAsync(MagazinePlaceEventInfo magazinePlaceEventInfo, long[] equipmentIds)
    {
      if (!microserviceIsRegistered) {
        logger.Log(microserviceNotRegistered);
        return;
      }

      // The caller's event object is changed: its EquipmentIds is overwritten before
      // serialization.
      magazinePlaceEventInfo.EquipmentIds = equipmentIds;
      // The status code and response body are discarded, so a non-success reply does not surface
      // here; only exceptions from sending do.
      _ = await PostMagazinePlaceEventAsync(magazinePlaceEventInfo);
    }

    public async Task HandleEventAsync(MagazineEventInfo magazineEvent, long[] equipmentIds)
    {
      if (!microserviceIsRegistered) {
        logger.Log(microserviceNotRegistered);
        return;
      }

      // The ids are copied onto every place as well as onto the event, so each nested place
      // serializes with the same equipment list.
      foreach (var place in magazineEvent.Places) {
        place.EquipmentIds = equipmentIds;
      }

      magazineEvent.EquipmentIds = equipmentIds;

      _ = await PostMagazineEventAsync(magazineEvent);
    }


    public async Task HandleEventAsync(ActiveToolEventInfo activeToolEvent, long[] equipmentIds)
    {
      if (!microserviceIsRegistered) {
        logger.Log(microserviceNotRegistered);
        return;
      }

      activeToolEvent.EquipmentIds = equipmentIds;

      _ = await PostActiveToolEventAsync(activeToolEvent);
    }

    private Task<(HttpStatusCode, string)> PostActiveToolEventAsync(ActiveToolEventInfo activeToolEvent)
    {
      return PostAsync("/ToolMachineData/PostActiveToolEvent", activeToolEvent);
    }

    private Task<(HttpStatusCode, string)> PostMagazinePlaceEventAsync(MagazinePlaceEventInfo magazinePlaceEvent)
    {
      return PostAsync("/ToolMachineData/PostMagazinePlaceEvent", magazinePlaceEvent);
    }

    private Task<(HttpStatusCode, string)> PostMagazineEventAsync(MagazineEventInfo magazineEvent)
    {
      return PostAsync("/ToolMachineData/PostMagazineEvent", magazineEvent);
    }

    private async Task<(HttpStatusCode, string)> PostAsync(string requestUri, object body)
    {
      var uriBuilder = new UriBuilder(baseUri);
      // The endpoint is appended to the base path as a string: for example, base path /tm and
      // endpoint /ToolMachineData/PostMagazineEvent give /tm/ToolMachineData/PostMagazineEvent.
      uriBuilder.Path += requestUri;

      string jsonString = JsonConvert.SerializeObject(body);
      // The body is the Json.NET serialization of the event, encoded as UTF-8 and labelled
      // application/json.
      var streamContent = new StreamContent(new MemoryStream(Encoding.UTF8.GetBytes(jsonString)))
        { Headers = { ContentType = new MediaTypeHeaderValue("application/json") } };

      var request = new HttpRequestMessage(HttpMethod.Post, uriBuilder.ToString()) { Content = streamContent };
      // The response is disposed after its body has been read as a string.
      using (var response = await client.SendAsync(request)) {
        string rawResult = await response.Content.ReadAsStringAsync();
        return (response.StatusCode, rawResult);
      }
    }

    public async Task<(HttpStatusCode, string)> GetAsync(string requestUri)
    {
      // Needs a registered service, since the UriBuilder constructor throws on a null base URI;
      // unlike the event handlers, this method does not check the registration flag.
      var uriBuilder = new UriBuilder(baseUri);
      uriBuilder.Path += requestUri;
      var request = new HttpRequestMessage(HttpMethod.Get, uriBuilder.ToString());
      using (var response = await client.SendAsync(request)) {
        string rawResult = await response.Content.ReadAsStringAsync();
        return (response.StatusCode, rawResult);
      }
    }
  }
}
