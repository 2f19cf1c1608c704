/*
 * Implements a settings tree node. Adding a group or a configuration sets that group's parent to
 * this node, while settings are only appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DORSANEX.Core.Settings.Model;

public class SettingsGroup(Func<string> nameExtractor, ISettingsGroup? parent = null) : ISettingsGroup
{
    private readonly Func<string> nameExtractor = nameExtractor;
    /// <summary>
    /// The name is not cached: each read calls the delegate, so the name can change over time.
    /// </summary>
    public string Name => nameExtractor.Invoke();
    public ISettingsGroup? Parent { get; protected set; } = parent;

    public void SetParent(ISettingsGroup? parent)
        => this.Parent = parent;

    public ISettingsGroup Add(ISettingsGroup group)
    {
        group.SetParent(this);
        // Concat builds a lazy chain rather than a copy, and duplicates are not checked.
        this.Groups = Groups.Concat([group]);
        return this;
    }

    public ISettingsGroup Add(ISetting setting)
    {
        this.Settings = this.Settings.Concat([setting]);
        return this;
    }

    public ISettingsGroup Add(ISettingsConfiguration config)
    {
        var configuration = config.GetConfiguration();
        // This reuses the group overload, so the configuration's group gets its parent set here.
        Add(configuration);
        return this;
    }

    public IEnumerable<ISettingsGroup> Groups { get; private set; } = [];
    public IEnumerable<ISetting> Settings { get; private set; } = [];

    public void Dispose()
    {
        // nothing to dispose right now
    }
}
