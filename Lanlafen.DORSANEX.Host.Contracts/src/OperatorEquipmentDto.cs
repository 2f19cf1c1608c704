/*
 * Equipment details: descriptive text, department, driver and server names, and three flags
 * covering foreman confirmation rules and running several tasks at once.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class OperatorEquipmentDto
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string Department { get; set; }
    public string DriverInfo { get; set; }
    public string ServerName { get; set; }
    public bool ForemanMustConfirmIncompleteJobClose { get; set; }
    public bool ForemanMustConfirmDisorderedJobStart { get; set; }
    public bool AllowMultipleTasksSimultaneously { get; set; }
}
