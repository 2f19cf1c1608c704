using System.Linq;
using DORSANEX.Audit.Common.Models;
using DORSANEX.Audit.Options;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Repository;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORSANEX.Audit.Services;

/// <summary>
/// The host sends a session's login (StartDate) and its logout (EndDate) as two records with the
/// same SessionId; they are joined into one record.
/// </summary>
public class UserSessionLogWriter : LogWriter<UserSessionRecordModel>
{
    public UserSessionLogWriter(IInScopeExecutor<IRepositoryBase<UserSessionRecordModel, UserSessionRecordModel>> executor,
        IOptions<ReprocessOptions> reprocessOptions, ILogger<UserSessionLogWriter> logger)
        : base(executor, reprocessOptions, logger)
    {
    }

    protected override UserSessionRecordModel Write(IRepositoryBase<UserSessionRecordModel, UserSessionRecordModel> repository, UserSessionRecordModel record)
    {
        var stored = repository.Get().Where(x => x.SessionId == record.SessionId).FirstOrDefault();
        if (stored == null)
        {
            return repository.Add(record);
        }

        return repository.Update(new UserSessionRecordModel
        {
            Id = stored.Id,
            SessionId = stored.SessionId,
            UserId = record.UserId,
            StartDate = record.StartDate ?? stored.StartDate,
            EndDate = record.EndDate ?? stored.EndDate,
            Attributes = record.Attributes ?? stored.Attributes
        });
    }
}
