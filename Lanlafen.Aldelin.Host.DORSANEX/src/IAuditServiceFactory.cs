/*
 * Hands out an IAuditService from the Security namespace through Get.
 */
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IAuditServiceFactory
    {
        IAuditService Get();
    }
}
