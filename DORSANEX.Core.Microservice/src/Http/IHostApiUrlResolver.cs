/*
 * Resolves a host API URL as a plain string, taking no arguments.
 */
namespace DORSANEX.Core.Microservice.Http;

public interface IHostApiUrlResolver
{
	string Resolve();
}
