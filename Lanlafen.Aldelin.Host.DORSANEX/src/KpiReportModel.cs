/*
 * Data holder grouping a context name with arrays of KPI values and subjects.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class KpiReportModel
  {
        public string ContextName { get; set; }

        public KpiValueModel[] Values { get; set; }

        public KpiSubjectModel[] Subjects { get; set; }
  }
}
