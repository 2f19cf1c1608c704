using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Интервал оценки времени
    /// </summary>
    public class OperationAssessmentTimeItem
    {
        /// <summary>
        /// Id операции
        /// </summary>
        public long OperationId { get; set; }

        /// <summary>
        /// Имя операции
        /// </summary>
        public string OperationName { get; set; }

        /// <summary>
        /// Время оценки
        /// </summary>
        public TimeSpan AssessmentTime { get; set; }
    }

    /// <summary>
    /// Шкала времени
    /// </summary>
    public class TimeChart
    {
        /// <summary>
        /// Записи
        /// </summary>
        public IList<TimeChartItem> Items { get; set; }

        /// <summary>
        /// Максимальное время
        /// </summary>
        public TimeSpan MaxTime { get; set; }

        /// <summary>
        /// Минимальное время
        /// </summary>
        public TimeSpan MinTime { get; set; }
    }

    /// <summary>
    /// Запись шкалы времени
    /// </summary>
    public class TimeChartItem
    {
        /// <summary>
        /// Идентификатор
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Заголовок
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Машинное время
        /// </summary>
        public TimeSpan Time { get; internal set; }

        /// <summary>
        /// Количество
        /// </summary>
        public int Count { get; internal set; }
    }

    /// <summary>
    /// Групповой интервал оценки времени из временного отчета
    /// </summary>
    public class OperationAssessmentTimeTableGroup
    {
        /// <summary>
        /// Id группы
        /// </summary>
        public string Id => $"{OperationId}";

        /// <summary>
        /// Минимальное значение времени оценки
        /// </summary>
        public TimeSpan MinTime { get; set; }

        /// <summary>
        /// Максимальное значение времени оценки
        /// </summary>
        public TimeSpan MaxTime { get; set; }

        /// <summary>
        /// Текущее время оценки в технологии
        /// </summary>
        public TimeSpan? CurrentAssessmentTime { get; set; }

        /// <summary>
        /// Возможное начало интервала оценки
        /// </summary>
        public TimeSpan? PossibleAssessmentStartTime { get; set; }

        /// <summary>
        /// Возможное окончание интервала оценки
        /// </summary>
        public TimeSpan? PossibleAssessmentEndTime { get; set; }

        /// <summary>
        /// Id Операции
        /// </summary>
        public long? OperationId { get; set; }

        /// <summary>
        /// В основном, является ли операцией машинной. Вместо свойства HasAssessmentEvent
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Имя операции
        /// </summary>
        public string OperationName { get; set; }

        /// <summary>
        /// ВОзможный интервал оценки
        /// </summary>
        public string PossibleAssessmentInterval
        {
            get
            {
                if (PossibleAssessmentStartTime.HasValue)
                {
                    if (PossibleAssessmentEndTime.HasValue)
                    {
                        return $"{PossibleAssessmentStartTime.Value} - {PossibleAssessmentEndTime.Value}";
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Uses the same narrowest-window idea as in AssessmentTimeTableGroup, but keeps every
        /// qualifying window and picks the shortest at the end. The list must be sorted ascending
        /// by the key `func` reads. An empty list or a value above 1 gives null.
        /// </summary>
        private Tuple<TimeSpan, TimeSpan> GetPercentMinInterval(double value, List<OperationAssessmentTimeGroupItem> list, Func<OperationAssessmentTimeGroupItem, TimeSpan> func)
        {
            var result = new List<Tuple<TimeSpan, TimeSpan>>();

            TimeSpan? start = null;

            var listCount = list.Count;

            double currentCount = 0;

            for (var i = 0; i < list.Count; i++)
            {
                for (var j = i; j < list.Count; j++)
                {
                    var st = list[j];

                    // start is taken from the first item of each window, which is always list[i].
                    if (start == null)
                    {
                        start = func.Invoke(st);
                    }

                    currentCount++;

                    // The first j that reaches the share ends the scan for this start and gives
                    // its smallest window.
                    if (currentCount / listCount >= value)
                    {
                        result.Add(new Tuple<TimeSpan, TimeSpan>(start.Value, func.Invoke(st)));

                        break;
                    }
                }

                // Counters are reset so that each start i counts its window from zero.
                currentCount = 0;
                start = null;
            }

            if (!result.Any())
            {
                return null;
            }

            // OrderBy is stable, so among windows of equal width the one with the smallest start
            // is chosen. Example: with times 1, 2, 3, 10 and value 0.5, the windows are [1,2],
            // [2,3] and [3,10], and [1,2] is chosen.
            var rr = result.OrderBy(d => d.Item2 - d.Item1).First();
            return Tuple.Create(rr.Item1, rr.Item2);
        }


        /// <summary>
        /// Конструктор <see cref="OperationAssessmentTimeTableGroup" />.
        /// </summary>
        /// <param name="group"></param>
        /// <param name="goalInterval"></param>
        public OperationAssessmentTimeTableGroup(IGrouping<OperationAssessmentTimeGroupKey, OperationAssessmentTimeGroupItem> group, double goalInterval)
        {
            // The key sets only OperationId. VersionId and ProgramName stay null, so groups differ
            // only by operation.
            OperationId = group.Key.OperationId;
            
            // Sorting ascending gives MinTime and MaxTime from the ends and meets the sorted-input
            // rule of GetPercentMinInterval. Unlike the program report, times here are not
            // rounded.
            var list = group.OrderBy(a => a.AssessmentTime).ToList();

            if (list.Any())
            {
                MinTime = list[0].AssessmentTime;
                MaxTime = list[list.Count - 1].AssessmentTime;
                CurrentAssessmentTime = list[0].CurrentAssessmentTime;
                OperationId = list[0].OperationId;
                IsReadOnly = list[0].IsReadOnly;
                OperationName = list[0].OperationName;
            }

            var ass = GetPercentMinInterval(goalInterval, list, i => i.AssessmentTime);

            if (ass != null)
            {
                PossibleAssessmentStartTime = ass.Item1;
                PossibleAssessmentEndTime = ass.Item2;
            }
        }
    }

    /// <summary>
    /// Ключ объединения сложного временного отчета
    /// </summary>
    public class OperationAssessmentTimeGroupKey: IEquatable<OperationAssessmentTimeGroupKey>
    {
        /// <summary>
        /// Идентификатор операции.
        /// </summary>
        public long? OperationId { get; }

        /// <summary>
        /// Идентификатор программы.
        /// </summary>
        public long? VersionId { get; }

        /// <summary>
        /// Идентификатор программы.
        /// </summary>
        public string ProgramName { get; }

        public bool Equals(OperationAssessmentTimeGroupKey other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return OperationId == other.OperationId &&
                VersionId == other.VersionId && string.Equals(ProgramName, other.ProgramName);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((OperationAssessmentTimeGroupKey)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Unchecked lets the multiply-and-xor overflow wrap instead of throwing. Null
                // parts hash to 0 through Nullable.GetHashCode and the explicit null check.
                var hashCode = OperationId.GetHashCode();
                hashCode = (hashCode * 397) ^ VersionId.GetHashCode();
                hashCode = (hashCode * 397) ^ (ProgramName != null ? ProgramName.GetHashCode() : 0);
                return hashCode;
            }
        }

        public static bool operator ==(OperationAssessmentTimeGroupKey left, OperationAssessmentTimeGroupKey right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(OperationAssessmentTimeGroupKey left, OperationAssessmentTimeGroupKey right)
        {
            return !Equals(left, right);
        }

        public OperationAssessmentTimeGroupKey(long? operationId)
        {
            // Only the operation id is stored. The other key parts are always null for keys built
            // here.
            OperationId = operationId;
        }
    }

    /// <summary>
    /// Сложная модель отчета по времени
    /// </summary>
    public class OperationAssessmentTimeGroupItem
    {
        /// <summary>
        /// Идентификатор операции.
        /// </summary>
        public long OperationId { get; set; }

        /// <summary>
        /// Имя операции
        /// </summary>
        public string OperationName { get; set; }

        /// <summary>
        /// Является ли операция машинной.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Время оценки
        /// </summary>
        public TimeSpan AssessmentTime { get; set; }

        /// <summary>
        /// Текущее время оценки в технологии
        /// </summary>
        public TimeSpan? CurrentAssessmentTime { get; set; }
    }
}
