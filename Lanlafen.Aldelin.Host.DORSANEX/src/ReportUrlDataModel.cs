/*
 * Report request input: filter string and optional output file name.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ReportUrlDataModel
    {
        public string Filter { get; set; }
        public string OutputFileName { get; set; }
    }
}
