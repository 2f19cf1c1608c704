/*
 * Device configuration contract: a name and number tagged with DeviceAttribute, plus child
 * configurations.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.Common;


namespace Lanlafen.DORSANEX.Common;

public interface IDeviceConfigurationBase
{
    [DeviceAttribute("Name")]
    string Name { get; }
    [DeviceAttribute("Number")]
    int Number { get; }
    
    /// <summary>
    /// Children use this same type, so configurations can nest into a tree.
    /// </summary>
    IReadOnlyList<IDeviceConfigurationBase> ChildrenConfiguration { get; }
}
