using DORSANEX.Audit.Common.Models;
using DORSANEX.Audit.Options;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Repository;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORSANEX.Audit.Services;

public class UserActionLogWriter : LogWriter<UserActionModel>
{
    public UserActionLogWriter(IInScopeExecutor<IRepositoryBase<UserActionModel, UserActionModel>> executor,
        IOptions<ReprocessOptions> reprocessOptions, ILogger<UserActionLogWriter> logger)
        : base(executor, reprocessOptions, logger)
    {
    }
}
