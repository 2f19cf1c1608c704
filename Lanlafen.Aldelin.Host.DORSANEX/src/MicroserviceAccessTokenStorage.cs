using System.Collections.Concurrent;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Keeps the tokens built for each microservice root and user until they expire or the user's or
/// the microservice's permissions may have changed.
/// </summary>
public class MicroserviceAccessTokenStorage : IMicroserviceAccessTokenStorage, Security.IApplicationAccessTokenStorage
{
    private readonly ConcurrentDictionary<(string MicroserviceRootUri, string UserSid), IToken> tokens = new();

    public IToken GetOrAddToken(string microserviceRootUri, string userSid, IToken newToken)
    {
        return tokens.AddOrUpdate((microserviceRootUri, userSid), newToken,
            (_, existing) => existing.IsActive(DateTime.UtcNow) ? existing : newToken);
    }

    public bool TryGetToken(string microserviceRootUri, string userSid, out IToken token)
    {
        if (tokens.TryGetValue((microserviceRootUri, userSid), out token) && token.IsActive(DateTime.UtcNow))
            return true;
        token = null;
        return false;
    }

    public void ResetForMicroservice(string microserviceUrl)
    {
        foreach (var key in tokens.Keys.Where(x => x.MicroserviceRootUri == microserviceUrl))
            tokens.TryRemove(key, out _);
    }

    public void ResetForAll()
    {
        tokens.Clear();
    }

    public void ResetForUser(string userSid)
    {
        foreach (var key in tokens.Keys.Where(x => x.UserSid == userSid))
            tokens.TryRemove(key, out _);
    }
}
