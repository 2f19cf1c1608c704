/*
 * Registers the program-upload services for dependency injection: the manager, queue and pack
 * notification service as singletons, and the factories and selection service as transients.
 */
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class UploadProgramServiceCollectionExtensions
{
  public static IServiceCollection AddUploadProgramServices(this IServiceCollection services)
  {
    // Singletons share one instance and its state across the application; each transient
    // resolution gets a new instance.
    services
      .AddSingleton<UploadProgramManager>()
      .AddSingleton<UploadProgramQueue>()
      .AddSingleton<UploadProgramPackNotificationService>()
      .AddTransient<UploadProgramRequestFactory>()
      .AddTransient<ControlProgramEventFactory>()
      .AddTransient<UploadProgramProcessorFactory>()
      .AddTransient<UploadProgramSelectionService>();
    return services;
  }
}
