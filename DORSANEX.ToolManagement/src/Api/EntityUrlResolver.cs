/*
 * Builds a content URL from the service name, route root, the type's short name and the id, e.g.
 * ToolManagement/api/ActiveToolRecord/7/Content.
 */
using DORSANEX.ToolManagement.Core.Interfaces;

namespace DORSANEX.ToolManagement.Api;

internal class EntityUrlResolver : IContentUrlResolver
{
    public string GetContentUrl<T>(long id)
    {
        var entityName = typeof(T).Name;
        return $"{Constants.ServiceName}/{Constants.ApiRootRoute}/{entityName}/{id}/Content";
    }
}
