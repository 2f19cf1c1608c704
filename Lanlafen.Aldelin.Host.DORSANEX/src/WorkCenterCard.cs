/*
 * Carries the data for one work center card: the work center and its department, machine state,
 * groups, jobs with optional quantities, current foreman and operator shifts, issue counts and
 * flags for multiple shifts. Most members are required, so each object initializer must set all of
 * them or the code does not compile. Nested classes hold the per-job, per-shift and issue details.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class WorkCenterCard
{
    public required IdNameModel WorkCenter { get; set; }

    public required IdNameModel Department { get; set; }

    public required MachineStateType MachineState { get; set; }

    public required IReadOnlyCollection<IdNameModel> Groups { get; set; }

    public required IReadOnlyCollection<WorkCenterCardJobInfo> Jobs { get; set; }

    public required IReadOnlyCollection<ForemanShiftInfo> ForemanShifts { get; set; }

    public required IReadOnlyCollection<OperatorPersonalShiftInfo> OperatorsShifts { get; set; }

    public required IssuesInfo Issues { get; set; }

    public required bool AllowMultiplePersonalShifts { get; set; }

    public required bool AllowMultipleForemanShifts { get; set; }

    public required long[] DepartmentIds { get; set; }


    [JsonExcludeTypeInfo]
    public class WorkCenterCardJobInfo
    {
        /// <summary>
        /// Id, Quantity and MeasureUnit are not required, so a job can be built with only Name and
        /// ProductionType set; Id then defaults to 0 and Quantity to null.
        /// </summary>
        public long Id { get; set; }

        public required string Name { get; set; }

        public required ProductionType ProductionType { get; set; }

        public WorkCenterCardQuantityInfo? Quantity { get; set; }

        public string? MeasureUnit { get; set; }

        [JsonExcludeTypeInfo]
        public class WorkCenterCardQuantityInfo
        {
            public decimal Planned { get; set; }

            public decimal Accepted { get; set; }

            public decimal Undefined { get; set; }

            public decimal Rejected { get; set; }
        }
    }

    [JsonExcludeTypeInfo]
    public class ForemanShiftInfo
    {
        public required long Id { get; set; }

        public required PersonnelWithPositionInfoDto Foreman { get; set; }

        public required DateTimeOffset Start { get; set; }
    }

    [JsonExcludeTypeInfo]
    public class OperatorPersonalShiftInfo
    {
        public required long Id { get; set; }

        public required PersonnelWithPositionInfoDto Operator { get; set; }

        public required DateTimeOffset Start { get; set; }
    }

    [JsonExcludeTypeInfo]
    public class IssuesInfo
    {
        public required ForemanTicketCountDto TicketsCount { get; set; }

        public required int DowntimesCount { get; set; }

        public required int RequestsCount { get; set; }
    }
}
