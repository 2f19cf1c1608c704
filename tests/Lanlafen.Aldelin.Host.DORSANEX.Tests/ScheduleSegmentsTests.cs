using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Services;
using DORSANEX.Core.Settings.Service;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Xunit;

namespace Lanlafen.Aldelin.Host.DORSANEX.Tests;

/// <summary>
/// The schedule segments the analytics and reports read: a work center's shifts in a period, split at
/// their breaks, with the time between shifts, cut to the period as the filter asks.
/// </summary>
public sealed class ScheduleSegmentsTests
{
    private sealed class OneSchedule(long scheduleId) : IWorkCenterScheduleCache
    {
        public long GetScheduleIdForWorkCenter(long workCenterId) => scheduleId;
        public IReadOnlyList<WorkCenterScheduleCache.WorkCenter> GetWorkCenters(long id) => [];
        public void Invalidate() { }
    }

    private sealed class FixedClock(DateTimeOffset now) : IDateTimeOffsetProvider
    {
        public DateTimeOffset Now => now;
        public DateTimeOffset UtcNow => now.ToUniversalTime();
    }

    private static readonly DateTimeOffset Day = new(2026, 3, 2, 0, 0, 0, TimeSpan.Zero);

    [Fact]
    public void Shift_is_split_at_its_break_between_the_gaps_and_cut_to_the_period_and_now()
    {
        var configuration = new DomainConfiguration("memory", "");
        configuration.Types.Register(typeof(SettingsService).Assembly);
        configuration.Types.Register(typeof(SecurityInitializer).Assembly);
        foreach (var type in typeof(Equipment).Assembly.GetTypes().Where(t => t != typeof(UpgradeHandler)))
            configuration.Types.Register(type);
        var domain = Domain.Build(configuration);
        UserInfo planner;
        using (var userSession = domain.OpenSession())
        using (userSession.Activate())
        using (var userTransaction = userSession.OpenTransaction())
        {
            planner = new UserInfo(new DorsanexUser(new UserModel { Name = "Anna", Surname = "Orlova" }, "S-1-5-21-7", "0007"));
            userTransaction.Complete();
        }

        using var session = domain.OpenSession();
        using var impersonated = session.Impersonate(planner);
        using var active = session.Activate();
        using var transaction = session.OpenTransaction();

        var schedule = new Schedule(session);
        var day = new ShiftName { Name = "Day" };
        var lunch = new ShiftBreakName(Guid.NewGuid(), "#808080", "Lunch");
        var shift = new ScheduleShift(session, schedule) { ShiftName = day, Start = Day.AddHours(8), End = Day.AddHours(16) };
        _ = new ScheduleShiftBreak(session, shift) { ShiftBreakName = lunch, Start = Day.AddHours(12), End = Day.AddHours(12.5) };

        IReadOnlyList<(double, double, string, string)> Segments(DateTimeOffset end, bool cutByNow, DateTimeOffset now)
        {
            var service = new ScheduleAnalyticService(null, new OneSchedule(schedule.Id), null, new FixedClock(now));
            var filter = new ScheduleFilter
            {
                Period = new TimePeriod(Day.AddHours(6), end),
                ShiftNameIds = [day.Id],
                CutByNow = cutByNow
            };
            var result = service.GetScheduleSegments(new[] { 1L }, filter).Single();
            Assert.Equal(schedule.Id, result.ScheduleId);
            return result.ScheduleSegments
                .Select(x => ((x.Start - Day).TotalHours, (x.End - Day).TotalHours, x.Shift?.ShiftName, x.Break?.BreakName))
                .ToArray();
        }

        Assert.Equal(new[]
        {
            (6.0, 8.0, (string)null, (string)null),
            (8.0, 12.0, "Day", null),
            (12.0, 12.5, "Day", "Lunch"),
            (12.5, 16.0, "Day", null),
            (16.0, 18.0, null, null)
        }, Segments(Day.AddHours(18), false, Day.AddDays(1)));

        // The period ends at 14:00 and now is 13:00: the shift is cut at now and nothing after it is reported.
        Assert.Equal(new[]
        {
            (6.0, 8.0, (string)null, (string)null),
            (8.0, 12.0, "Day", null),
            (12.0, 12.5, "Day", "Lunch"),
            (12.5, 13.0, "Day", null)
        }, Segments(Day.AddHours(14), true, Day.AddHours(13)));
    }
}
