using System;
using System.Threading;
using DORSANEX.Audit.Options;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Exceptions;
using DORSANEX.Core.DO.Repository;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORSANEX.Audit.Services;

/// <summary>
/// Writes one audit record into the audit log in a transaction of its own. A failed write (such as
/// two records adding the same new action type at once) is run again, up to Reprocess:Attempts times
/// with Reprocess:DelayMilliseconds between them; a record that fails validation is not.
/// </summary>
public abstract class LogWriter<T> where T : IIdContainer
{
    private readonly IInScopeExecutor<IRepositoryBase<T, T>> executor;
    private readonly ReprocessOptions reprocessOptions;
    private readonly ILogger logger;

    protected LogWriter(IInScopeExecutor<IRepositoryBase<T, T>> executor, IOptions<ReprocessOptions> reprocessOptions, ILogger logger)
    {
        this.executor = executor;
        this.reprocessOptions = reprocessOptions.Value;
        this.logger = logger;
    }

    public T Write(T record)
    {
        for (var attempt = 1; ; attempt++)
        {
            try
            {
                return executor.ExecuteRead(repository => Write(repository, record));
            }
            catch (Exception e) when (e is not OrmValidationException && attempt < reprocessOptions.Attempts)
            {
                logger.LogWarning(e, "Writing {RecordType}, attempt {Attempt} failed", typeof(T).Name, attempt);
                Thread.Sleep(reprocessOptions.DelayMilliseconds);
            }
        }
    }

    protected virtual T Write(IRepositoryBase<T, T> repository, T record)
    {
        return repository.Add(record);
    }
}
