using Lanlafen.Orm;

namespace DORSANEX.Kpi.Entities.Services;

/// <summary>
/// Pairs each function with the tags it is filed under: the folder functions holding it.
/// </summary>
internal class TagProviderFactory
{
    public IQueryable<TagRule> QueryForFunctions(QueryEndpoint query, IQueryable<Function> functions)
    {
        var folders = query.All<FolderFunction>().ToArray();
        return functions.ToArray()
            .Select(function => new TagRule(function, new TagEnumerator(folders
                .Where(folder => folder.Items.Contains(function))
                .Select(folder => new TagNode(folder))
                .ToArray())))
            .AsQueryable();
    }
}

internal record TagRule(Function Function, TagEnumerator Enumerator);

internal record TagEnumerator(TagNode[] Children);

internal record TagNode(Function Function);
