/*
 * Registers the equipment staff services for dependency injection: the staff service and
 * work-center guard are created anew on each resolve, while the notification service is shared as
 * one instance.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public static class EquipmentStaffServiceCollectionExtensions
  {
    public static IServiceCollection AddEquipmentStaffServices(this IServiceCollection services)
    {
      services.AddTransient<IEquipmentStaffService, EquipmentStaffService>();
      services.AddSingleton<EquipmentStaffNotificationService>();
      services.AddTransient<IWorkCenterStaffGuard, WorkCenterStaffGuard>();
      return services;
    }
  }
}
