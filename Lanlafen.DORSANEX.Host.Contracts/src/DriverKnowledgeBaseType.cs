/*
 * Enumerations for driver configuration origin and knowledge base file kind, both starting at
 * zero.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public enum DriverConfigurationType
{
    Existing = 0,
    Downloaded = 1
}

public enum DriverKnowledgeBaseType
{
    Undefined = 0,
    Configuration = 1,
    ConfigurationTemplate = 2,
    Script = 3
}
