/*
 * Request model that carries only the application's identifying Guid.
 */
using System;

namespace Lanlafen.Aldelin.Host.Security;

public class ApplicationAuthModel
{
    public Guid ApplicationGuid { get; set; }
}
