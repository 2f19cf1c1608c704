/*
 * Reads, creates and closes subprogram records through the ORM's Query. Each typed method wraps
 * the record in T using T's constructor that takes a record. GetEntity is shared by lookup and
 * close and throws when the Id is not found.
 */
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SubProgramRecordService : ISubProgramRecordService {
  protected SubProgramRecord GetEntity(long id) {
    // The lookup goes through FirstOrDefault instead of Query.Single, so a missing Id leads to the
    // general "not found" exception below.
    var entity = Query.All<SubProgramRecord>().FirstOrDefault(r => r.Id == id);
    if (entity == null) {
      throw new Exception("Sub program record not found");
    }
    return entity;
  }

  public IQueryable<SubProgramRecordModel> Get() {
    return Query.All<SubProgramRecord>().Select(r => new SubProgramRecordModel(r));
  }

  public T? Get<T>(long id) where T : class?
  {
    var entity = GetEntity(id);
    // T must have a public constructor that takes the record; Activator throws
    // MissingMethodException if it does not.
    return Activator.CreateInstance(typeof(T), entity) as T;
  }

  public T? Create<T>(NCSubProgramEventInfo eventInfo) where T : class?
  {
    var entity = new SubProgramRecord(eventInfo);
    return Activator.CreateInstance(typeof(T), entity) as T;
  }

  public T? Close<T>(long recordId, DateTimeOffset endDate) where T : class?
  {
    var entity = GetEntity(recordId);
    // The record is locked Exclusive with the Wait behaviour before its end date changes, so the
    // lock is held while SetEndDate runs.
    entity.Lock(LockMode.Exclusive, LockBehavior.Wait);
    entity.SetEndDate(endDate);
    return Activator.CreateInstance(typeof(T), entity) as T;
  }
}
