using System.Collections.Concurrent;
using System.Reactive.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Aldelin.Host.Base;
 
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public partial class ReferenceBookController : Controller
    {
    }
}
