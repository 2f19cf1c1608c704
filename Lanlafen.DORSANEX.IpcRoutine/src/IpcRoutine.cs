using Lanlafen.DORSANEX.IpcRoutine.Contracts;

namespace Lanlafen.DORSANEX.IpcRoutine;

/// <summary>
/// Represents a method to be executed out of the main executor process.
/// </summary>
/// <typeparam name="TAssets">Type of argument passed to routine.</typeparam>
/// <typeparam name="TOutcome">Type of value returned by routine.</typeparam>
public sealed class IpcRoutine<TAssets, TOutcome>
  where TAssets : IBinaryConvertible<TAssets>
  where TOutcome : IBinaryConvertible<TOutcome>
{
  /// <summary>
  /// The value passed to the routine.
  /// </summary>
  public readonly TAssets Assets;

  /// <summary>
  /// <see cref="TaskCompletionSource{TOutcome}"/> that represents execution of routine. The routine is executed outside the main
  /// process in the context of a separate child process.
  /// </summary>
  public readonly TaskCompletionSource<TOutcome> Outcome;

  /// <summary>
  /// Initializes a new instance of <see cref="IpcRoutine{TAssets,TOutcome}"/> class.
  /// </summary>
  /// <param name="assets">The value passed to the routine.</param>
  public IpcRoutine(TAssets assets)
  {
    Assets = assets;
    // Continuations run asynchronously so completing this source does not run caller code on the
    // supervisor loop.
    Outcome = new TaskCompletionSource<TOutcome>(TaskCreationOptions.RunContinuationsAsynchronously);
  }
}
