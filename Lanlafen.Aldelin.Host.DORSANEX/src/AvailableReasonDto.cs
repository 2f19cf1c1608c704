/*
 * Flattens an ordered reference book entry into a transfer object holding its id, display text and
 * sort order, plus an enabled flag supplied by the caller.
 */
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class AvailableReasonDto
    {
        public long ReasonId { get; set; }
        public string ReasonName { get; set; }
        public int Order { get; set; }
        public bool IsEnabled { get; set; }
        public AvailableReasonDto(OrderedReferenceBook reason, bool isEnabled)
        {
            ReasonId = reason.Id;
            ReasonName = reason.GetDisplayText();
            Order = reason.SortOrder;
            IsEnabled = isEnabled;
        }
    }
}
