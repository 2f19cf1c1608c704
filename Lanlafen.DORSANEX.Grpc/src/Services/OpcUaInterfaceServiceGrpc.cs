/*
 * Exposes an OPC UA interface service over gRPC by adapting each RPC to the injected
 * IOpcUaInterfaceService. Every handler first rejects a null request or context, then calls the
 * domain service and converts between contract and proto types with AutoMapper. Synchronous
 * service calls are wrapped in Task.FromResult. Enabling, disabling and updating are awaited and
 * receive the call's cancellation token, so a cancelled client call can stop them.
 */
using AutoMapper;
using Grpc.Core;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Grpc.ProtoContracts;
using Google.Protobuf.Collections;
using OpcUaInterfaceServiceBase =
    Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaInterfaceService.OpcUaInterfaceServiceBase;

namespace Lanlafen.DORSANEX.Grpc.Services;

public class OpcUaInterfaceServiceGrpc : 
    OpcUaInterfaceServiceBase
{
    /// <summary>
    /// Domain service that does the actual work; apart from this and the mapper, the class holds no
    /// state.
    /// </summary>
    private readonly IOpcUaInterfaceService service;
    /// <summary>
    /// Converts in both directions and relies on maps being registered for each type pair used
    /// below.
    /// </summary>
    private readonly IMapper mapper;
    

    public override Task<OpcUaInterfaceServiceGetAvailableSecurityPoliciesResponse>
        GetAvailableSecurityPolicies(OpcUaInterfaceServiceGetAvailableSecurityPoliciesRequest request,
            ServerCallContext context)
    {
        ArgumentNullException.ThrowIfNull(request);
        ArgumentNullException.ThrowIfNull(context);

        var result = service.GetAvailableSecurityPolicies();
        // Result is a read-only repeated field, so the collection initializer adds the mapped
        // items instead of assigning the list.
        return Task.FromResult(
            new OpcUaInterfaceServiceGetAvailableSecurityPoliciesResponse
            {
                Result = { mapper.Map<RepeatedField<ProtoContracts.SecurityPolicy>>(result) }
            }
        );
    }
    

    public override Task<OpcUaInterfaceServiceGetSelfSignedCertificateNameResponse>
        GetSelfSignedCertificateName(OpcUaInterfaceServiceGetSelfSignedCertificateNameRequest request,
            ServerCallContext context)
    {
        ArgumentNullException.ThrowIfNull(request);
        ArgumentNullException.ThrowIfNull(context);

        var result = service.GetSelfSignedCertificateName();
        return Task.FromResult(
            new OpcUaInterfaceServiceGetSelfSignedCertificateNameResponse
            {
                Result = result
            }
        );
    }

    public override async Task<OpcUaInterfaceServiceChangeEnabledStateResponse>
        ChangeEnabledState(OpcUaInterfaceServiceChangeEnabledStateRequest request,
            ServerCallContext context)
    {
        ArgumentNullException.ThrowIfNull(request);
        ArgumentNullException.ThrowIfNull(context);

        // A true Enable flag calls Enable and a false one calls Disable; either returned value is
        // then mapped to the proto interface state.
        var result = request.Enable
            ? await service.Enable(context.CancellationToken)
            : await service.Disable(context.CancellationToken);

        return new OpcUaInterfaceServiceChangeEnabledStateResponse
        {
            Result = mapper.Map<ProtoContracts.ExternalInterfaceState>(result)
        };
    }

    public override Task<OpcUaInterfaceServiceResponse>
        Get(OpcUaInterfaceServiceGetRequest request,
            ServerCallContext context)
    {
        ArgumentNullException.ThrowIfNull(request);
        ArgumentNullException.ThrowIfNull(context);

        var result = service.GetConfig();
        return Task.FromResult(new OpcUaInterfaceServiceResponse
        {
            Result = mapper.Map<ProtoContracts.OpcUaInterfaceConfiguration>(result),
        });
    }

    public override async Task<VoidResponse>
        Update(OpcUaInterfaceServiceUpdateRequest request,
            ServerCallContext context)
    {
        ArgumentNullException.ThrowIfNull(request);
        ArgumentNullException.ThrowIfNull(context);

        // The proto configuration is mapped to the contract type before the update; the empty
        // VoidResponse is only returned after the update completes, so an exception surfaces as a
        // failed call.
        await service.Update(mapper.Map<Contracts.OpcUaInterfaceConfiguration>(request.Configuration),
            context.CancellationToken);
        return new VoidResponse();
    }

    public override Task<ExternalInterfaceStateServiceResponse>
        GetState(ExternalInterfaceStateServiceGetRequest request, ServerCallContext context)
    {
        ArgumentNullException.ThrowIfNull(request);
        ArgumentNullException.ThrowIfNull(context);

        var result = service.GetState();
        return Task.FromResult(new ExternalInterfaceStateServiceResponse
        {
            Result = mapper.Map<ProtoContracts.ExternalInterfaceState>(result),
        });
    }

    /// <summary>
    /// Both dependencies are stored as given and shared by every handler.
    /// </summary>
    public OpcUaInterfaceServiceGrpc(IOpcUaInterfaceService service,
        IMapper mapper)
    {
        this.service = service;
        this.mapper = mapper;
    }
}
