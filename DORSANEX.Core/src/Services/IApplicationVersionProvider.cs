/*
 * Returns the application version as a System.Version.
 */
using System;

namespace DORSANEX.Core.Services;

public interface IApplicationVersionProvider
{
    Version GetVersion();
}
