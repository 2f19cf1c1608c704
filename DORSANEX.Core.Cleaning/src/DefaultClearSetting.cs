/*
 * Entity name with a default day count and optional record cap.
 */
namespace DORSANEX.Core.Cleaning;

public record DefaultClearSetting(string EntityName, int Days, int? MaxRecordCount);
