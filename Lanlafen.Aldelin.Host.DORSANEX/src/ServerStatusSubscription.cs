/*
 * Reports status changes of the server behind one piece of equipment to a SignalR client.
 * Subscribe reads the equipment's server name and identifier inside a system session, then
 * registers Handle with the server status service for that server. Handle drops changes of other
 * servers and sends the status type together with the stored name. Dispose ends the registration.
 */
using DORSANEX.Core.Microservice.SignalR;
using NJsonSchema.Annotations;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using ImplicitUseTargetFlags = JetBrains.Annotations.ImplicitUseTargetFlags;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public class ServerStatusChangedResponse
{
    public required long EquipmentId { get; set; }
    public required string ServerName { get; set; }
    public required ServerStatusType Type { get; set; }
}

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public class ServerStatusChangedParams : SignalRSubscriptionParams
{
    public long EquipmentId { get; set; }
    public override bool Equals(object? obj)
    {
        return obj is ServerStatusChangedParams serverStatusSubscribeParams && serverStatusSubscribeParams.EquipmentId == EquipmentId;
    }

    public override int GetHashCode()
    {
        // A fixed offset plus the equipment identifier's hash, matching Equals, which compares
        // only EquipmentId.
        return 136992330 + EquipmentId.GetHashCode();
    }
}

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public sealed class ServerStatusSubscription(
    ISystemSessionExecutor sessionExecutor,
    IServerStatusService serverStatusDataService,
    ISignalRClient client,
    ServerStatusChangedParams request) : SignalRSubscription<ISignalRClient, ServerStatusChangedParams>(client, request)
{
    private IDisposable? subscription;
    /// <summary>
    /// Filled once by Subscribe and reused for every response, so a later rename is not reflected
    /// until the client subscribes again.
    /// </summary>
    private string serverName = string.Empty;
    /// <summary>
    /// Zero until Subscribe has read the equipment.
    /// </summary>
    private long serverId;

    private void Handle(object? sender, ServerStatusEventArgs data)
    {
        // The service passes every server's changes to every subscriber.
        if (data.ServerId != serverId)
        {
            return;
        }

        Client.ServerStatusChanged(
            new ServerStatusChangedResponse
            {
                EquipmentId = Request.EquipmentId,
                Type = data.Type,
                ServerName = serverName
            });
    }

    public override void Subscribe()
    {
        sessionExecutor.Execute(() =>
        {
            var equipmentRecord = Query.Single<Equipment>(Request.EquipmentId);
            serverName = equipmentRecord.Server.Name;
            serverId = equipmentRecord.Server.Id;
        });

        // Must follow the session call, because serverId is passed here and Handle compares
        // against it.
        subscription = serverStatusDataService.Subscribe(serverId, Handle!);
    }
    
    public override void Dispose()
    {
        subscription?.Dispose();
    }
}
