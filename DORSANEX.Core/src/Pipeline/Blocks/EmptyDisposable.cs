/*
 * An IDisposable whose Dispose does nothing, so it can be disposed any number of times.
 */
using System;

namespace DORSANEX.Core.Pipeline.Blocks
{
    public class EmptyDisposable : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
