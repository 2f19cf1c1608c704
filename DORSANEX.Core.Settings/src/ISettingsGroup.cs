/*
 * Describes a named, disposable tree node that holds child groups and settings and keeps a link to
 * its parent.
 */
using DORSANEX.Core.Settings.Model;
using System;
using System.Collections.Generic;

namespace DORSANEX.Core.Settings;

public interface ISettingsGroup : IDisposable
{
    IEnumerable<ISettingsGroup> Groups { get; }
    string Name { get; }
    ISettingsGroup? Parent { get; }
    IEnumerable<ISetting> Settings { get; }

    void SetParent(ISettingsGroup? parent);

    /// <summary>
    /// In SettingsGroup, each overload returns the group it was called on, so calls can be chained.
    /// </summary>
    ISettingsGroup Add(ISettingsGroup group);
    ISettingsGroup Add(ISetting setting);
    ISettingsGroup Add(ISettingsConfiguration config);
}
