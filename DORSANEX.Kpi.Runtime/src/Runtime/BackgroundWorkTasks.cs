/*
 * Rotates background work over a list of items, deciding which item runs next, how long to wait
 * before it and how much work to request. PlanNext reads the current item without changing any
 * state. The caller runs that item and reports its duration and amount to Completed, which records
 * statistics and advances to the next item. Items that did no work are flagged idle, and the
 * planner alternates one sweep over idle items with several sweeps over active ones. The item,
 * flag and statistic arrays share one index.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DORSANEX.Kpi.Runtime
{
    public class BackgroundWorkTask<T>
    {
        public T Work { get; set; }

        public TimeSpan IdleTime { get; set; }

        public double SuggestedWorkAmount { get; set; }
    }

    public class BackgroundWorkPlanner<T>
    {
        public TimeSpan WorkTargetTime { get; set; } = TimeSpan.FromSeconds(1);
        public TimeSpan MaximalIdleTime { get; set; } = TimeSpan.FromSeconds(10);
        public TimeSpan MinimalIdleTime { get; set; } = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Share of time meant for work; with 0.1, each second of work is followed by nine seconds
        /// of waiting before clamping.
        /// </summary>
        public double TargetWorktimeFraction { get; set; } = 0.1;
        /// <summary>
        /// Number of completed active sweeps before an idle sweep starts again.
        /// </summary>
        public int ActiveWorkPriority { get; set; } = 5;

        private T[] workDefinitions;
        private bool[] workWasIdle;
        private WorkStatistic[] workStatistics;


        private int workIndex;
        private int activeWorkIterationCount;
        private double lastDurationSeconds;

        /// <summary>
        /// True while sweeping items flagged idle; it starts true because every item starts flagged
        /// idle.
        /// </summary>
        private bool checkingIdleQueue = true;

        public BackgroundWorkPlanner(T[] workDefinitions)
        {
            this.workDefinitions = workDefinitions;
            workWasIdle = workDefinitions.Select(_ => true).ToArray();
            workStatistics = workDefinitions.Select(_ => new WorkStatistic()).ToArray();
        }

        public BackgroundWorkTask<T> PlanNext()
        {
            // With fraction 0.1 and 0.5 s of work, 0.9*0.5/0.1 = 4.5 s, which is raised to the 5 s
            // minimum. Before any Completed call the last duration is 0, so the wait is the
            // minimum.
            var idleTime = TimeSpan.FromSeconds((1 - TargetWorktimeFraction) * lastDurationSeconds / TargetWorktimeFraction);
            if (idleTime > MaximalIdleTime)
            {
                idleTime = MaximalIdleTime;
            }

            if (idleTime < MinimalIdleTime)
            {
                idleTime = MinimalIdleTime;
            }

            return new()
            {
                Work = workDefinitions[workIndex],
                IdleTime = idleTime,
                SuggestedWorkAmount = workStatistics[workIndex].Estimate(WorkTargetTime.TotalSeconds)
            };
        }

        public void AdjustWorkDefinitions(T[] newWorkDefinitions)
        {
            // Matching uses the default equality of T. Kept items stay in their old order and new
            // ones are appended, flagged idle with empty statistics; reordering alone changes
            // nothing.
            var remainingItems = workDefinitions.Select(oldDefinition => newWorkDefinitions.Contains(oldDefinition)).ToArray();
            var newItems = newWorkDefinitions.Where(newDefinition => !workDefinitions.Contains(newDefinition)).ToArray();
            if (!newItems.Any())
            {
                if (remainingItems.All(b => b))
                {
                    return; // Nothing to adjust
                }
            }
            workDefinitions = ReplaceRemainingItems(workDefinitions, remainingItems, newItems);
            workWasIdle = ReplaceRemainingItems(workWasIdle, remainingItems, newItems.Select(_ => true));
            workStatistics = ReplaceRemainingItems(workStatistics, remainingItems, newItems.Select(_ => new WorkStatistic()));
            // The index keeps its number and is only pulled back when it lies past the new end.
            workIndex = Math.Min(workIndex, workDefinitions.Length - 1);
        }


        public void Completed(TimeSpan actualDuration, double actualWorkAmount)
            => Completed(actualDuration.TotalSeconds, actualWorkAmount);

        public void Completed(double actualDurationSeconds, double actualWorkAmount)
        {
            workStatistics[workIndex].Enqueue(actualDurationSeconds, actualWorkAmount);
            lastDurationSeconds = actualDurationSeconds;
            // An amount of zero or less flags the item idle, and WorkStatistic does not record it.
            workWasIdle[workIndex] = WorkIsIdle(actualWorkAmount);


            if (checkingIdleQueue)
            {
                do { workIndex++; } while (workIndex < workWasIdle.Length && !workWasIdle[workIndex]);

                if (workDefinitions.Length <= workIndex) // конец списка
                {
                    // Stay in idle mode only if every item is idle; otherwise start the active
                    // sweep at the first active item.
                    checkingIdleQueue = workWasIdle.All(idle => idle);
                    workIndex = FindFirstItemIndex();
                }
            }
            else
            {
                do { workIndex++; } while (workIndex < workWasIdle.Length && workWasIdle[workIndex]);

                if (workIndex == workWasIdle.Length)
                {
                    // Once the count of completed active sweeps reaches ActiveWorkPriority, the
                    // idle sweep restarts at index 0, whether or not item 0 is idle.
                    if (ActiveWorkPriority <= ++activeWorkIterationCount)
                    {
                        activeWorkIterationCount = 0;
                        workIndex = 0;
                        checkingIdleQueue = true;
                    }
                    else
                    {
                        var firstItemIndex = FindFirstItemIndex();
                        workIndex = firstItemIndex < 0 ? 0 : firstItemIndex;
                        checkingIdleQueue = firstItemIndex < 0;
                    }
                }
            }
        }

        private static bool WorkIsIdle(double actualWorkAmount) => actualWorkAmount <= 0;

        private int FindFirstItemIndex() => Array.FindIndex(workWasIdle, idle => idle == checkingIdleQueue);


        /// <summary>
        /// Keeps the latest 20 non-idle samples of one item and predicts the work amount for a
        /// target time.
        /// </summary>
        private class WorkStatistic
        {
            const int StatisticLength = 20;

            private readonly Queue<(double totalSeconds, double workAmount)> statistic = new();

            public void Enqueue(double totalSeconds, double actualWorkAmount)
            {
                if (!WorkIsIdle(actualWorkAmount))
                {
                    statistic.Enqueue((totalSeconds, actualWorkAmount));
                    while (statistic.Count > StatisticLength)
                    {
                        statistic.Dequeue();
                    }
                }
            }

            public double Estimate(double workTargetTime)
            {
                if (!statistic.Any())
                {
                    return 1; // 1 меры работы в качестве предположения об исходной работе
                }

                var x = statistic.Select(v => v.totalSeconds).ToArray();
                var y = statistic.Select(v => v.workAmount).ToArray();
                var (a, b, ro) = Regression(x, y);
                // Samples (1 s, 10) and (2 s, 20) give a = 10, b = 0 and correlation 1, so a 1 s
                // target yields 10.
                if (ro > .7)
                {
                    return a * workTargetTime + b;
                }

                var (lastDurationSecond, lastWorkAmount) = statistic.Last();
                // Otherwise the last sample is scaled: 40 units in 0.5 s with a 1 s target gives
                // 80. A NaN result, as from 0/0, becomes 1.
                var oneSecond = workTargetTime / lastDurationSecond * lastWorkAmount;
                return double.IsNaN(oneSecond) ? 1 : oneSecond;
            }
        }

        private static (double a, double b, double correlation) Regression(double[] x, double[] y)
        {
            var xMean = x.Average();
            var xSquareMean = x.Select(xi => xi * xi).Average();
            var ySquareMean = y.Select(yi => yi * yi).Average();
            var yMean = y.Average();
            var xyMean = x.Zip(y, (xi, yi) => xi * yi).Average();
            var xyCovariant = xyMean - xMean * yMean;
            var a = xyCovariant / (xSquareMean - xMean * xMean);
            var b = yMean - xMean * a;
            var denominator = Math.Sqrt((xSquareMean - xMean * xMean) * (ySquareMean - yMean * yMean));
            // Zero variance, as with one sample or equal durations, gives a flat line at the mean
            // with correlation 0, so Estimate scales the last sample instead.
            if (denominator < double.Epsilon)
            {
                return (0, yMean, 0);
            }

            return (a, b, xyCovariant / denominator);
        }

        /// <summary>
        /// Keeps the oldArray entries whose mask flag is true, in order, then appends newItems.
        /// </summary>
        internal static TA[] ReplaceRemainingItems<TA>(TA[] oldArray, bool[] remainingItems, IEnumerable<TA> newItems)
        {
            var result = oldArray.Where((_, i) => remainingItems[i]).ToList();
            result.AddRange(newItems);
            return result.ToArray();
        }
    }
}
