/*
 * Registers GrpcClientOptions for dependency injection, binding its values from the "GrpcClient"
 * configuration section so consumers can read them through the options interfaces.
 */
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.DependencyInjection;

namespace Lanlafen.DORSANEX.Grpc.Client
{
    public static class AddGrpcClientOptionsHostApplicationBuilderExtensions
    {
        public static void AddGrpcClientOptions(this IHostApplicationBuilder hostApplicationBuilder)
        {
            hostApplicationBuilder.Services.Configure<GrpcClientOptions>(hostApplicationBuilder.Configuration.GetSection("GrpcClient"));
        }
    }
}
