using DORSANEX.Audit.Common.Models;
using DORSANEX.Audit.Options;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Repository;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORSANEX.Audit.Services;

public class SecurityLogWriter : LogWriter<SecurityAuditActionModel>
{
    public SecurityLogWriter(IInScopeExecutor<IRepositoryBase<SecurityAuditActionModel, SecurityAuditActionModel>> executor,
        IOptions<ReprocessOptions> reprocessOptions, ILogger<SecurityLogWriter> logger)
        : base(executor, reprocessOptions, logger)
    {
    }
}
