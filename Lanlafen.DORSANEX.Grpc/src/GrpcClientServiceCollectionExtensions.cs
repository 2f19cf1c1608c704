using AutoMapper;
using Microsoft.Extensions.DependencyInjection;

namespace Lanlafen.DORSANEX.Grpc;

public static class GrpcClientServiceCollectionExtensions
{
  /// <summary>
  /// Registers a server client and the mapping profile it maps with. The client is transient, so each
  /// channel manager (one per server) gets instances of its own to initialize with its channel; the
  /// profile joins the Profile registrations the host's mapper is built from.
  /// </summary>
  public static IServiceCollection AddGrpcClient<TClient, TProfile>(this IServiceCollection services)
    where TClient : class, IGrpcClient
    where TProfile : Profile
  {
    return services
      .AddTransient<IGrpcClient, TClient>()
      .AddSingleton<Profile, TProfile>();
  }
}
