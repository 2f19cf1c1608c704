/*
 * Routes security audit action records through the base controller's add and grid endpoints.
 */
using Microsoft.AspNetCore.Mvc;
using DORSANEX.Audit.Common.Models;

namespace DORSANEX.Audit.Controllers;

[ApiController]
[Route("api/[controller]")]
public class SecurityAuditController : BaseAuditController<SecurityAuditActionModel>
{
}
