/*
 * Registers a single audit action context.
 */
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security;

public interface IAuditRegisterService
{
    void Register(AuditActionContext model);
}
