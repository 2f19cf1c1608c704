// Stands in for the parts of the data-collection server's service contracts (Lanlafen.DORSANEX.Contracts's IDriverService,
// IDriverStateConfigurationService, ...) that the host never calls: a call is handed to the method of
// the same name and parameters on the stand-in object, and any other call fails as Unimplemented, which
// Lanlafen.DORSANEX.Grpc's server passes to the client as it is.
using System.Reflection;
using System.Runtime.ExceptionServices;
using Grpc.Core;

namespace DataCollectionServer;

public class ContractProxy<T> : DispatchProxy where T : class
{
    private object target;

    public static T Over(object target)
    {
        var proxy = Create<T, ContractProxy<T>>();
        ((ContractProxy<T>) (object) proxy).target = target;
        return proxy;
    }

    protected override object Invoke(MethodInfo method, object[] args)
    {
        var implementation = target?.GetType().GetMethod(method.Name, method.GetParameters().Select(p => p.ParameterType).ToArray());
        if (implementation is null || implementation.ReturnType != method.ReturnType)
            throw new RpcException(new Status(StatusCode.Unimplemented,
                $"{typeof(T).Name}.{method.Name} is not served by the data-collection server stand-in."));
        try
        {
            return implementation.Invoke(target, args);
        }
        catch (TargetInvocationException e) when (e.InnerException is not null)
        {
            ExceptionDispatchInfo.Throw(e.InnerException);
            throw;
        }
    }
}
