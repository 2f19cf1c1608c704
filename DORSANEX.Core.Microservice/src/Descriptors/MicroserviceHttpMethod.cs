namespace DORSANEX.Core.Microservice.Descriptors;

/// <summary>
/// Flags, so methods combine; Any is all five bits, 0x1F = 1+2+4+8+16.
/// </summary>
[Flags]
public enum MicroserviceHttpMethod
{
    None = 0,
    Get = 1,
    Post = 2,
    Put = 4,
    Patch = 8,
    Delete = 0x10,
    Any = 0x1F,
    All = Any,

    /// <summary>
    /// Who may call the route, given beside the methods.
    /// </summary>
    AllowAnonymous = 0x20,
    AllowAuthenticated = 0x40,
    AllowInner = 0x80
}
