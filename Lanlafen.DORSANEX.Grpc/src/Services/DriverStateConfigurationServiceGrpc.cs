/*
 * Exposes driver state configuration over gRPC. Each handler maps the protobuf request fields to
 * contract types with AutoMapper, calls the matching method on the injected
 * IDriverStateConfigurationService, and maps any result back into a protobuf response. Identifiers
 * arrive as protobuf fields and are turned into Guid values by the mapper, so the mapping
 * configuration must hold those conversions. Every handler finishes synchronously and wraps its
 * response in Task.FromResult, so an exception from the mapper or the service leaves the method
 * before any task exists. Commands reply with an empty VoidResponse.
 */
using AutoMapper;
using Grpc.Core;
using Lanlafen.DORSANEX.Contracts;
using IDriverStateConfigurationService = Lanlafen.DORSANEX.Contracts.IDriverStateConfigurationService;

namespace Lanlafen.DORSANEX.Grpc.Services
{
  /// <summary>
  /// GrpcServer creates one instance of this class when it builds the server. The instance holds no
  /// state beyond the two dependencies set in the constructor.
  /// </summary>
  public class DriverStateConfigurationServiceGrpc : ProtoContracts.DriverStateConfigurationService.DriverStateConfigurationServiceBase
  {
    private readonly IDriverStateConfigurationService service;
    private readonly IMapper mapper;

    public override Task<ProtoContracts.DriverStateConfigurationServiceGetDriverStatesResponse> GetDriverStates(ProtoContracts.DriverStateConfigurationServiceGetDriverStatesRequest request, ServerCallContext context)
    {
      // Only the driver identifier is used to select which states are returned.
      DriverStateConfigurationInfo[] result = service.GetDriverStates(mapper.Map<Guid>(request.DriverIdentifier));

      // Result is a read-only repeated field, so the collection initializer adds the mapped items
      // to it instead of assigning a new list; an empty array gives an empty list.
      return Task.FromResult(new ProtoContracts.DriverStateConfigurationServiceGetDriverStatesResponse { Result = { mapper.Map<Google.Protobuf.Collections.RepeatedField<ProtoContracts.DriverStateConfigurationInfo>>(result) } });
    }

    public override Task<ProtoContracts.VoidResponse> AddDriverState(ProtoContracts.DriverStateConfigurationServiceAddDriverStateRequest request, ServerCallContext context)
    {
      // The whole state description comes from the request, and no identifier is passed
      // separately.
      service.AddDriverState(mapper.Map<DriverStateConfigurationInfo>(request.DriverStateConfigurationInfo));

      return Task.FromResult(new ProtoContracts.VoidResponse());
    }

    public override Task<ProtoContracts.VoidResponse> RemoveDriverState(ProtoContracts.DriverStateConfigurationServiceRemoveDriverStateRequest request, ServerCallContext context)
    {
      service.RemoveDriverState(mapper.Map<Guid>(request.DriverIdentifier), mapper.Map<Guid>(request.DriverStateIdentifier));

      return Task.FromResult(new ProtoContracts.VoidResponse());
    }

    public override Task<ProtoContracts.VoidResponse> AddStateTrigger(ProtoContracts.DriverStateConfigurationServiceAddStateTriggerRequest request, ServerCallContext context)
    {
      // A trigger is addressed by the driver and state identifiers, and the trigger itself is
      // mapped from StateTriggerInfo.
      service.AddDriverStateTrigger(mapper.Map<Guid>(request.DriverIdentifier), mapper.Map<Guid>(request.DriverStateIdentifier), mapper.Map<StateTriggerInfo>(request.StateTriggerInfo));

      return Task.FromResult(new ProtoContracts.VoidResponse());
    }

    public override Task<ProtoContracts.VoidResponse> RemoveStateTrigger(ProtoContracts.DriverStateConfigurationServiceRemoveStateTriggerRequest request, ServerCallContext context)
    {
      // Removal needs three identifiers: the driver, the state and the trigger.
      service.RemoveDriverStateTrigger(mapper.Map<Guid>(request.DriverIdentifier), mapper.Map<Guid>(request.DriverStateIdentifier), mapper.Map<Guid>(request.TriggerIdentifier));

      return Task.FromResult(new ProtoContracts.VoidResponse());
    }

    public override Task<ProtoContracts.VoidResponse> SetStateProvider(ProtoContracts.DriverStateConfigurationServiceSetStateProviderRequest request, ServerCallContext context)
    {
      service.SetStateProvider(mapper.Map<Guid>(request.DriverIdentifier), mapper.Map<Guid>(request.DriverStateIdentifier), mapper.Map<StateProviderInfo>(request.StateProviderInfo));

      return Task.FromResult(new ProtoContracts.VoidResponse());
    }

    /// <summary>
    /// Activate, publish, deactivate and unpublish all take the same ActivityRequest, which carries
    /// only the driver and state identifiers.
    /// </summary>
    public override Task<ProtoContracts.VoidResponse> ActivateDriverState(ProtoContracts.DriverStateConfigurationServiceActivityRequest request, ServerCallContext context)
    {
      service.ActivateDriverState(mapper.Map<Guid>(request.DriverIdentifier), mapper.Map<Guid>(request.DriverStateIdentifier));

      return Task.FromResult(new ProtoContracts.VoidResponse());
    }

    public override Task<ProtoContracts.VoidResponse> PublishDriverState(ProtoContracts.DriverStateConfigurationServiceActivityRequest request, ServerCallContext context)
    {
      service.PublishDriverState(mapper.Map<Guid>(request.DriverIdentifier), mapper.Map<Guid>(request.DriverStateIdentifier));

      return Task.FromResult(new ProtoContracts.VoidResponse());
    }

    public override Task<ProtoContracts.VoidResponse> DeactivateDriverState(ProtoContracts.DriverStateConfigurationServiceActivityRequest request, ServerCallContext context)
    {
      service.DeactivateDriverState(mapper.Map<Guid>(request.DriverIdentifier), mapper.Map<Guid>(request.DriverStateIdentifier));

      return Task.FromResult(new ProtoContracts.VoidResponse());
    }

    public override Task<ProtoContracts.VoidResponse> DontPublishDriverState(ProtoContracts.DriverStateConfigurationServiceActivityRequest request, ServerCallContext context)
    {
      // The DontPublishDriverState RPC forwards to UnpublishDriverState on the contract service.
      service.UnpublishDriverState(mapper.Map<Guid>(request.DriverIdentifier), mapper.Map<Guid>(request.DriverStateIdentifier));

      return Task.FromResult(new ProtoContracts.VoidResponse());
    }

    public override Task<ProtoContracts.DriverStateConfigurationServiceGetDriverStateResponse> GetDriverState(ProtoContracts.DriverStateConfigurationServiceGetDriverStateRequest request, ServerCallContext context)
    {
      DriverStateConfigurationInfo info = service.GetDriverState(mapper.Map<Guid>(request.DriverIdentifier), mapper.Map<Guid>(request.DriverStateIdentifier));

      // A single state is mapped straight into the Result field, unlike the list that
      // GetDriverStates returns.
      return Task.FromResult(new ProtoContracts.DriverStateConfigurationServiceGetDriverStateResponse { Result = mapper.Map<ProtoContracts.DriverStateConfigurationInfo>(info) });
    }

    public DriverStateConfigurationServiceGrpc(IDriverStateConfigurationService service, IMapper mapper)
    {
      this.service = service;
      this.mapper = mapper;
    }
  }
}
