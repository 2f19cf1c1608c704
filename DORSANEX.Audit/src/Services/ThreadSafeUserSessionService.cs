using DORSANEX.Audit.Common.Models;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Services;

namespace DORSANEX.Audit.Services;

/// <summary>
/// Records of one session are written one at a time, so its login and logout records, arriving
/// together, are joined and not stored twice.
/// </summary>
public class ThreadSafeUserSessionService : BaseThreadSafeEntityService<UserSessionRecordModel>, IThreadSafeSaveService<UserSessionRecordModel>
{
    public ThreadSafeUserSessionService(IInScopeExecutor<IEntityService<UserSessionRecordModel>> executor, IEntityService<UserSessionRecordModel> entityService)
        : base(executor, entityService)
    {
        Locker = BuildLock(x => x.SessionId);
    }

    protected override ILock<UserSessionRecordModel> Locker { get; }

    void ISaveService<UserSessionRecordModel>.Add(UserSessionRecordModel item)
    {
        Add(item);
    }
}
