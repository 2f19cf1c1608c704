using System.Linq;
using DORSANEX.Audit.Common.Models;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Services;

namespace DORSANEX.Audit.Services;

/// <summary>
/// Session records: adds go through the writer, which joins a session's records; the rest goes to
/// the repository.
/// </summary>
public class UserSessionRecordService : IEntityService<UserSessionRecordModel>, ISaveService<UserSessionRecordModel>
{
    private readonly IRepositoryBase<UserSessionRecordModel, UserSessionRecordModel> repository;
    private readonly UserSessionLogWriter writer;

    public UserSessionRecordService(IRepositoryBase<UserSessionRecordModel, UserSessionRecordModel> repository, UserSessionLogWriter writer)
    {
        this.repository = repository;
        this.writer = writer;
    }

    public UserSessionRecordModel Add(UserSessionRecordModel dto)
    {
        return writer.Write(dto);
    }

    void ISaveService<UserSessionRecordModel>.Add(UserSessionRecordModel item)
    {
        writer.Write(item);
    }

    public void Delete(long id)
    {
        repository.Delete(id);
    }

    public IQueryable<UserSessionRecordModel> Get()
    {
        return repository.Get();
    }

    public UserSessionRecordModel Get(long id)
    {
        return repository.Get(id);
    }

    public UserSessionRecordModel Update(UserSessionRecordModel dto)
    {
        return repository.Update(dto);
    }
}
