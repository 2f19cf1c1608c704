/*
 * Runs an async delegate while holding one semaphore slot, releasing the slot in finally so that
 * an exception from the delegate does not keep it held.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DORSANEX.Kpi.Util {
	public static class SemaphoreExt {

		public static async Task ExecuteSafeAsync(this SemaphoreSlim semaphore, Func<Task> func) {
			// No cancellation token is passed, so the call waits until a slot is free.
			await semaphore.WaitAsync();
			try {
				await func.Invoke();
			}
			finally {
				semaphore.Release();
			}
		}

		public static async Task<T> ExecuteSafeAsync<T>(this SemaphoreSlim semaphore, Func<Task<T>> func) {
			await semaphore.WaitAsync();
			try {
				return await func.Invoke();
			}
			finally {
				semaphore.Release();
			}
		}
	}
}
