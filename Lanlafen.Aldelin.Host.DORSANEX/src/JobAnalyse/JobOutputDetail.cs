/*
 * Describes one recorded output of a job: when it happened, the quantity, the operator, the shift
 * and the foreman. It also holds a comment and the component quantities consumed.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.JobAnalyse
{
    [JsonExcludeTypeInfo]
    public class JobOutputDetail
    {
        public long Id { get; set; }
        public DateTimeOffset Timestamp { get; set; }
        public QuantityModel Quantity { get; set; }
        public string Comment { get; set; }
        public string OperatorName { get; set; }
        public string ShiftName { get; set; }
        public string ForemanName { get; set; }
        public ComponentConsumptionDetail[] ComponentConsumption { get; set; }
    }
}
