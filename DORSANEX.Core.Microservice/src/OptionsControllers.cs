namespace DORSANEX.Core.Microservice
{
}
