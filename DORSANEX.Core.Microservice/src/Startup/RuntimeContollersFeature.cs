/*
 * Feeds a fixed list of controller types into MVC's controller discovery, so types that scanning
 * the application parts would not yield, such as closed generic controllers, still become
 * controllers. The constructor checks every type up front and throws before MVC starts if any does
 * not derive from ControllerBase.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.Controllers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DORSANEX.Core.Microservice.Startup;

public class RuntimeContollersFeature : IApplicationFeatureProvider<ControllerFeature>
{
    private readonly Type[] controllerTypes;

    public RuntimeContollersFeature(IEnumerable<Type> controllerTypes)
    {
        // A null list becomes empty, so PopulateFeature then adds nothing.
        this.controllerTypes = controllerTypes?.ToArray() ?? Array.Empty<Type>();

        EnsureTypesAreInheritedFromControllerType(this.controllerTypes);
    }

    private void EnsureTypesAreInheritedFromControllerType(IEnumerable<Type> types)
    {
        // IsSubclassOf is strict, so ControllerBase itself is rejected too; the message names
        // every invalid type at once.
        var invalid = types.Where(x => !x.IsSubclassOf(typeof(ControllerBase))).Select(x => x.FullName).ToArray();

        if (!invalid.Any())
            return;

        throw new ArgumentException(
            "Controller types should be inherited from " + typeof(ControllerBase).FullName +
            ". Invalid types are: " + string.Join(", ", invalid), nameof(controllerTypes));
    }

    public void PopulateFeature(
        IEnumerable<ApplicationPart> parts,
        ControllerFeature feature)
    {
        // The parts are ignored; the same types are added each time the feature is populated.
        foreach (var type in controllerTypes)
            feature.Controllers.Add(type.GetTypeInfo());
    }
}
