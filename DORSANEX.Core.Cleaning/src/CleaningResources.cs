/*
 * Defines string constants whose values are exactly their own names, via nameof.
 */
namespace DORSANEX.Core.Cleaning
{
    public class CleaningResources
    {
        public const string InvalidRecordsCount = nameof(InvalidRecordsCount);
        public const string InvalidDaysCount = nameof(InvalidDaysCount);
    }
}
