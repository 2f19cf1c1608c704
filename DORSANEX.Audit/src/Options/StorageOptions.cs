/*
 * Retention limits by record count and day count, plus timestamp field.
 */
namespace DORSANEX.Audit.Options
{
    public class StorageOptions<T>
    {
        public int RecordCount { get; set; }

        public int DayCount { get; set; }

        public string TimeStampFieldName { get; set; }
    }
}
