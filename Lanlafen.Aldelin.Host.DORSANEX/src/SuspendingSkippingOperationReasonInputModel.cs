/*
 * Carries the fields submitted to create or update a stop/skip operation reason. SortOrder is
 * nullable so the caller can leave it out, and ExtraFields starts as an empty dictionary rather
 * than null.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SuspendingSkippingOperationReasonInputModel: ISuspendingSkippingOperationReasonInputModel
    {
        public long Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Color { get; set; }
        public bool IsAdditionalTime { get; set; }
        public int? SortOrder { get; set; }

        public Dictionary<string, object> ExtraFields { get; set; } = new Dictionary<string, object>();
    }
}
