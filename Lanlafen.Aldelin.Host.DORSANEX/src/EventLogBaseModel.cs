/*
 * Turns reflection metadata into name-only models: a property's name for a field, and a type's
 * short name, without its namespace, for a document type.
 */
using System.Reflection;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EventLogBaseFieldModel
{
    public string Name { get; set; }

    public EventLogBaseFieldModel(PropertyInfo propertyInfo)
    {
        Name = propertyInfo.Name;
    }
}

public class EventLogBaseModel
{
    public string Name { get; set; }

    public EventLogBaseModel(Type dataLoggingDocumentType)
    {
        Name = dataLoggingDocumentType.Name;
    }
}
