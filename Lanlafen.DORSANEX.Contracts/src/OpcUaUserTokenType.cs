/*
 * OPC UA user identity token kinds, in standard order; Anonymous is the zero default.
 */
namespace Lanlafen.DORSANEX.Contracts;

public enum OpcUaUserTokenType
{
  Anonymous,
  UserName,
  Certificate,
  IssuedToken
}
