/*
 * Change-token source for the default-named options. Each token wraps the current
 * CancellationTokenSource. NotifyAboutChanges replaces that source and then cancels the old one,
 * which fires every token handed out before the call and leaves tokens created afterwards
 * unsignalled.
 */
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Primitives;
using System;
using System.Threading;

namespace DORSANEX.Core.Options
{
    public class OptionsChangeTokenSource<TOptions> : IOptionsChangeTokenSource<TOptions>,
        IOptionsChangeNotification<TOptions>, IDisposable
    {
        private CancellationTokenSource currentTokenSource = new CancellationTokenSource();

        public string Name => Microsoft.Extensions.Options.Options.DefaultName;

        public void Dispose()
        {
            currentTokenSource.Dispose();
        }

        public IChangeToken GetChangeToken()
        {
            return new CancellationChangeToken(currentTokenSource.Token);
        }

        public void NotifyAboutChanges()
        {
            // The source is swapped before the old one is cancelled. A change callback that asks
            // for a new token therefore gets one tied to the fresh source rather than to the
            // cancelled one.
            var oldTokenSource = currentTokenSource;
            currentTokenSource = new CancellationTokenSource();
            oldTokenSource.Cancel();
            oldTokenSource.Dispose();
        }
    }
}
