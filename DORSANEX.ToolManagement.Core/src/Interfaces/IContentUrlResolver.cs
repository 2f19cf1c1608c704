/*
 * Declares one method that turns an id, for a given type argument T, into a content URL string.
 */
namespace DORSANEX.ToolManagement.Core.Interfaces;

public interface IContentUrlResolver
{
    string GetContentUrl<T>(long id);
}
