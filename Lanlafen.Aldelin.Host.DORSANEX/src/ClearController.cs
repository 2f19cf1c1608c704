using DORSANEX.Core.Cleaning;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// All clearing endpoints come from the base class; this attribute gates every one of them
    /// behind one permission.
    /// </summary>
    [Demand("EF5B88D5-FFBD-46A0-BBCD-CC7C427CE4D1")]
    [Route("api/[controller]")]
    public class ClearController : AbstractClearController
    {
    }
}
