/*
 * Creates IteratorProcessor instances behind the IProcessorFactory interface and passes every
 * argument through unchanged, so callers can substitute another factory.
 */
using System;
using DORSANEX.Core.Logging;
using Microsoft.Extensions.Logging;

namespace Lanlafen.DORSANEX.Common
{
    public class ProcessorFactory : IProcessorFactory
    {
        public IProcessor CreateIteratorProcessor(string name, TimeSpan timeout, Action action, ILogger logger, LogScope logScope = null)
            => new IteratorProcessor(name, timeout, action, logger, logScope);
    }
}
