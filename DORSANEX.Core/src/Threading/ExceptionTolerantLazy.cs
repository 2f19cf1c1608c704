/*
 * Creates the value once on first access under a lock. If the factory throws, nothing is marked
 * initialized, so the next access tries again.
 */
using System;
using System.Threading;

namespace DORSANEX.Core.Threading;

public class ExceptionTolerantLazy<T> where T : class
{
    private T value;
    private bool initialized;
    private readonly Func<T> valueFactory;
    private object sync = new object();
    public ExceptionTolerantLazy(Func<T> valueFactory) => this.valueFactory = valueFactory;

    public T Value => LazyInitializer.EnsureInitialized(ref value, ref initialized, ref sync, valueFactory);
    public bool IsValueCreated => initialized;
}
