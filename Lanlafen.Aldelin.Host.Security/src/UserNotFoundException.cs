/*
 * Business exception whose message names the SID of a user not found.
 */
namespace Lanlafen.Aldelin.Host.Security;

using global::DORSANEX.Core.Exceptions;

public class UserNotFoundException : BusinessException
{
  public UserNotFoundException(string userSid)
    : base($"User '{userSid}' not found")
  {
  }
}
