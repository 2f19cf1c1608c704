/*
 * Exposes state configurations over gRPC by passing each call on to an IStateService, with
 * AutoMapper converting between the proto and contract types in both directions. Each handler maps
 * the request's identifier or payload, calls the service synchronously and returns an
 * already-completed task, so service exceptions are thrown directly by the handler rather than
 * through the task.
 */
using System;
using System.Threading.Tasks;
using Grpc.Core;
using Google.Protobuf;
using Google.Protobuf.Collections;
using AutoMapper;

using Lanlafen.DORSANEX.Contracts;

using ProtoStateService = Lanlafen.DORSANEX.Grpc.ProtoContracts.StateService;
using ProtoStateServiceBase = Lanlafen.DORSANEX.Grpc.ProtoContracts.StateService.StateServiceBase;
using ProtoStateConfigurationInfo = Lanlafen.DORSANEX.Grpc.ProtoContracts.StateConfigurationInfo;
using ContractStateConfigurationInfo = Lanlafen.DORSANEX.Contracts.StateConfigurationInfo;

using Lanlafen.DORSANEX.Grpc.ProtoContracts;
using Guid = System.Guid;
namespace Lanlafen.DORSANEX.Grpc.Services;


public class StateServiceGrpc : ProtoStateServiceBase
{
  private readonly IStateService service;
  private readonly IMapper mapper;

  public override Task<StateServiceGetStatesResponse> GetStates(StateServiceGetStatesRequest request, ServerCallContext context)
  {
    var serviceResponse = service.GetStates();
    // Result is a read-only repeated field, so the collection initializer appends the mapped items
    // to it instead of assigning a new list.
    return Task.FromResult(new StateServiceGetStatesResponse() { Result = {
        mapper.Map<RepeatedField<ProtoStateConfigurationInfo>>(serviceResponse)
    } });
  }

  public override Task<StateServiceGetStateResponse> GetState(StateServiceGetStateRequest request, ServerCallContext context)
  {
    // Converting the proto identifier to a Guid depends on a matching map being configured in
    // AutoMapper.
    var serviceResponse = service.GetState(mapper.Map<Guid>(request.StateIdentifier));
    return Task.FromResult(new StateServiceGetStateResponse() { Result = mapper.Map<ProtoStateConfigurationInfo>(serviceResponse) });
  }

  public override Task<VoidResponse> AddState(StateServiceAddStateRequest request, ServerCallContext context)
  {
    service.AddState(mapper.Map<ContractStateConfigurationInfo>(request.StateConfigurationInfo));
    // AddState has no result to report, so an empty response signals completion.
    return Task.FromResult(new VoidResponse { });
  }

  public override Task<VoidResponse> RemoveState(StateServiceRemoveStateRequest request, ServerCallContext context)
  {
    service.RemoveState(mapper.Map<Guid>(request.StateIdentifier));
    return Task.FromResult(new VoidResponse { });
  }

  public StateServiceGrpc(IStateService service, IMapper mapper)
  {
    this.service = service;
    this.mapper = mapper;
  }
}
