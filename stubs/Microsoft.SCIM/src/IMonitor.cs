// Stand-in for Microsoft.SCIM's IMonitor: where the SCIM service reports what it does and what
// fails, per request (the correlation identifier). The host's ScimMonitor implements it.
namespace Microsoft.SCIM;

public interface IMonitor
{
  void Inform(string message, string correlationIdentifier);

  void Report(Exception exception, string correlationIdentifier);
}
