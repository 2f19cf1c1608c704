/*
 * Returns the entry assembly's version, or 0.0 when it cannot be read.
 */
using System;
using System.Reflection;

namespace DORSANEX.Core.Services;

public class ApplicationVersionProvider : IApplicationVersionProvider
{
    public Version GetVersion() => Assembly.GetEntryAssembly()?.GetName()?.Version ?? new Version();
}
