/*
 * Pairs a script DTO with its runtime script object and state, and keeps one
 * CancellationTokenSource for each activation. Activate records the initiator, cancels the
 * previous source and gives the script a fresh token. Cancel signals the current source and then
 * disposes it.
 */
using System.Threading;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Signals2Item
{
    #region Properties
    public Signals2DtoBase Dto { get; set; }
    public ISignals2ScriptBase Script { get; set; }

    public long? ActivatedBy { get; private set; }

    public Signals2StateDto State { get; set; } = new();
    #endregion Properties

    #region Methods

    public void Activate(long? initiator)
    {
        ActivatedBy = initiator;

        // Cancelling first means a script still holding the old token sees cancellation before the
        // new token replaces it.
        Cancel();
        cancellationTokenSource = new CancellationTokenSource();
        Script.CancellationToken = cancellationTokenSource.Token;
    }

    /// <summary>
    /// Only clears ActivatedBy; the token source stays live until Cancel is called.
    /// </summary>
    public void Deactivate() => ActivatedBy = null;


    CancellationTokenSource cancellationTokenSource;

    public void Cancel()
    {
        try
        {
            cancellationTokenSource?.Cancel();
        }
        finally
        {
            // Disposes and nulls the source even if Cancel throws from a registered callback, so a
            // later Cancel does nothing.
            cancellationTokenSource?.Dispose();
            cancellationTokenSource = null;
        }
    }
    #endregion Methods
}
