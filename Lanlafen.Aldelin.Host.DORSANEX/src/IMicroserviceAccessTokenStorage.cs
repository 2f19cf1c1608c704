/*
 * Stores tokens keyed by microservice root URI and user SID, with get-or-add, try-get and reset
 * for one microservice.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public interface IMicroserviceAccessTokenStorage
  {
    IToken GetOrAddToken(string microserviceRootUri, string userSid, IToken newToken);
    
    void ResetForMicroservice(string microserviceUrl);
    
    bool TryGetToken(string microserviceRootUri, string userSid, out IToken token);
  }
}
