/*
 * Describes one operator for display: identity, their personal shifts, each with start, work
 * center and job, and issue info whose type comes from WorkCenterCard.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class OperatorCard
{
    [JsonExcludeTypeInfo]
    public class OperatorInfo
    {
        public required long Id { get; set; }
        public required string Name { get; set; }
        public required string PersonnelNumber { get; set; }
    }

    [JsonExcludeTypeInfo]
    public class PersonalShiftInfo
    {
        public required long Id { get; set; }
        public DateTimeOffset Start { get; set; }
        public required IdNameModel WorkCenter { get; set; }
        public required WorkCenterCard.WorkCenterCardJobInfo Job { get; set; }
        /// <summary>
        /// Defaults to false, so a shift is flagged only where code sets this.
        /// </summary>
        public bool IsOutsideForemanShift { get; set; } = false;
    }

    public required OperatorInfo Operator { get; set; }
    public required PersonalShiftInfo[] Shifts { get; set; }
    public required WorkCenterCard.IssuesInfo Issues { get; set; }
}
