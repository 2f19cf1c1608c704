/*
 * Copies the tag-to-delegate maps of every injected description tag collection into one dictionary
 * at construction, then runs each delegate whenever tags are requested, so the text is produced
 * fresh on each call.
 */
using Lanlafen.Aldelin.Host.Base.Tags;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DescriptionTagService : ITagService
{
    private readonly Dictionary<string, Func<string>> descriptionTags;

    public DescriptionTagService(IEnumerable<IDescriptionTagCollection> collections)
    {
        descriptionTags = new();
        
        foreach (var collection in collections)
            foreach (var pair in collection.Items)
                descriptionTags[pair.Key] = pair.Value;
    }

    public KeyValuePair<string, string>[] GetDescriptionTags()
        => descriptionTags
            .Select(p => new KeyValuePair<string, string>(p.Key, p.Value()))
            .ToArray();
}
