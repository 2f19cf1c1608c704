using DORSANEX.Audit.Common.Models;

namespace DORSANEX.Audit.Services;

public class UserActionService : ISaveService<UserActionModel>
{
    private readonly UserActionLogWriter writer;

    public UserActionService(UserActionLogWriter writer)
    {
        this.writer = writer;
    }

    public void Add(UserActionModel item)
    {
        writer.Write(item);
    }
}
