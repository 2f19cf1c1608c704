using Microsoft.AspNetCore.Mvc;
using DORSANEX.Audit.Common.Models;

namespace DORSANEX.Audit.Controllers;

/// <summary>
/// Контроллер для работы с действиями пользователей.
/// </summary>
[ApiController]
[Route("api/[controller]")]
public class UserActionController : BaseAuditController<UserActionModel>
{
}
