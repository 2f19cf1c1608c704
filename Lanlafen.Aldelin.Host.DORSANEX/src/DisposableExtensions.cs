using System;
using System.Reactive.Disposables;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public static class DisposableExtensions
  {
    /// <summary>
    /// One disposable that releases both subscriptions.
    /// </summary>
    public static IDisposable Join(this IDisposable first, IDisposable second)
    {
      return StableCompositeDisposable.Create(first, second);
    }
  }
}
