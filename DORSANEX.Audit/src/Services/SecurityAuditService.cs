using DORSANEX.Audit.Common.Models;

namespace DORSANEX.Audit.Services;

public class SecurityAuditService : ISaveService<SecurityAuditActionModel>
{
    private readonly SecurityLogWriter writer;

    public SecurityAuditService(SecurityLogWriter writer)
    {
        this.writer = writer;
    }

    public void Add(SecurityAuditActionModel item)
    {
        writer.Write(item);
    }
}
