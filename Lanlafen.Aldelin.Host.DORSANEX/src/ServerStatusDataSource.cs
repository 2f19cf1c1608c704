/*
 * Builds Gantt segments of server status for the server attached to one piece of equipment.
 * GetServerStatusesAsync finds the equipment and queries that server's status records, filtered by
 * WhichIntersectPeriod for the requested range. It orders the records by start date and maps each
 * one to a segment whose status comes from GetEnumModel.
 */
using System.Threading.Tasks;
using System.Threading;
using System;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal class ServerStatusDataSource : IServerStatusDataSource
    {
        public async Task<ServerStatusGanttSegment[]> GetServerStatusesAsync(long equipmentId, DateTimeOffset start, DateTimeOffset end, CancellationToken cancellationToken)
        {
            var equipment = Query.All<Equipment>().SingleOrDefault(eq => eq.Id == equipmentId);
            // An unknown equipment id, or equipment without a server, yields an empty array rather
            // than an error.
            if (equipment?.Server == null)
                return Array.Empty<ServerStatusGanttSegment>();

            var result = await Query.All<ServerStatusRecord>()
                .Where(x => x.Server == equipment.Server)
                .WhichIntersectPeriod(start, end)
                .OrderBy(x => x.StartDate)
                .Select(x => new ServerStatusGanttSegment
                {
                    Id = x.Id,
                    Start = x.StartDate,
                    End = x.EndDate,
                    Status = GetEnumModel(x.Type)
                }).ToArrayAsync(cancellationToken);

            return result;
        }

        /// <summary>
        /// Pairs the raw enum value with its GetName text, so callers get both.
        /// </summary>
        private EnumValueModel<ServerStatusType> GetEnumModel(ServerStatusType enumValue)
        {
            return new EnumValueModel<ServerStatusType>
            {
                Value = enumValue,
                StringValue = enumValue.GetName()
            };
        }
    }
}
