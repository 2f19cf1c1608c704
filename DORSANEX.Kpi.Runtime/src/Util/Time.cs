/*
 * Measures how long a synchronous action, or an asynchronous operation including everything it
 * awaits, takes to run, returning whole elapsed milliseconds.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace DORSANEX.Kpi.Util;

public static class Time {
    public static long It(Action p) {
        var w = Stopwatch.StartNew();
        p.Invoke();
        return w.ElapsedMilliseconds;
    }
    
    public static async Task<long> It(Func<Task> p) {
        var w = Stopwatch.StartNew();
        await p.Invoke();
        return w.ElapsedMilliseconds;
    }
}
