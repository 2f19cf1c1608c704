/*
 * Declares generic dashboard access: queries and single lookups projected to T, per-user queries
 * by SID, a save that returns the model, and removal by id.
 */
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDashboardDataService
    {
        IQueryable<T> Get<T>();

        T Get<T>(long id);

        IQueryable<T> GetUserDashboards<T>(string userSid);

        DashboardModel Save(DashboardModel dashboard, string userSid);

        void Remove(long id);
    }
}
