/*
 * Turns groups of assessment-time records into report rows. AssessmentTimeTableGroup takes a
 * grouping keyed by operation id, program version id and program name, and records the smallest
 * and largest assessment time. It copies product, program and technology details from the record
 * with the shortest assessment time. It then searches both assessment and machine times for the
 * narrowest span holding a required share of the runs. AssessmentGroupKey is an immutable
 * value-equality key over the same three fields; the two item classes only carry an object name, a
 * time and, in one case, a run count.
 */
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs.AssessmentTime;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Интервал оценки времени
    /// </summary>
    public class AssessmentTimeItem
    {
        /// <summary>
        /// Имя объекта
        /// </summary>
        public string ObjectName { get; set; }

        /// <summary>
        /// Время оценки
        /// </summary>
        public TimeSpan AssessmentTime { get; set; }
    }

    /// <summary>
    /// Интервал оценки времени
    /// </summary>
    public class AssessmentTimeGroupItem
    {
        /// <summary>
        /// Имя объекта
        /// </summary>
        public string ObjectName { get; set; }

        /// <summary>
        /// Время оценки
        /// </summary>
        public TimeSpan AssessmentTime { get; set; }

        /// <summary>
        /// Количество запусков
        /// </summary>
        public int Count { get; set; }
    }

    /// <summary>
    /// Групповой интервал оценки времени из временного отчета
    /// </summary>
    public class AssessmentTimeTableGroup
    {
        /// <summary>
        /// Id группы
        /// </summary>
        public string Id => $"{ProgramName}_{OperationId}";

        /// <summary>
        /// Имя программы
        /// </summary>
        public string ProgramName { get; set; }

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
        /// Id версии продукции
        /// </summary>
        public long? ProductVersionId { get; set; }

        /// <summary>
        /// Id версии программы
        /// </summary>
        public long? ProgramVersionId { get; set; }

        /// <summary>
        /// Возможное начало интервала оценки
        /// </summary>
        public TimeSpan? PossibleAssessmentStartTime { get; set; }

        /// <summary>
        /// Возможное окончание интервала оценки
        /// </summary>
        public TimeSpan? PossibleAssessmentEndTime { get; set; }

        /// <summary>
        /// Возможное начало интервала машинного времени
        /// </summary>
        public TimeSpan? PossibleMachineStartTime { get; set; }

        /// <summary>
        /// Возможное окончание интервала машинного времени
        /// </summary>
        public TimeSpan? PossibleMachineEndTime { get; set; }

        /// <summary>
        /// Id Операции
        /// </summary>
        public long? OperationId { get; set; }

        /// <summary>
        /// В основном, является ли операцией машинной. Вместо свойства HasAssessmentEvent
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Имя этапа
        /// </summary>
        public string StageName { get; set; }

        /// <summary>
        /// Имя операции
        /// </summary>
        public string OperationName { get; set; }

        /// <summary>
        /// Имя варианта технологии
        /// </summary>
        public string TechnologyVersionName { get; set; }

        /// <summary>
        /// Id технологии
        /// </summary>
        public long? TechnologyId { get; set; }

        /// <summary>
        /// Id варианта технологии
        /// </summary>
        public long? TechnologyVersionId { get; set; }

        /// <summary>
        /// ВОзможный интервал оценки
        /// </summary>
        public string PossibleAssessmentInterval
        {
            get
            {
                // Yields text only when both ends are set, which the constructor does together
                // after a successful window search; otherwise it returns null, so a group with no
                // window shows nothing.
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
        /// ВОзможный интервал машинного времени
        /// </summary>
        public string PossibleMachineTimeInterval
        {
            get
            {
                // Same rule as the assessment interval, but each end goes through RoundSeconds
                // before TimeSpan's default formatting, giving text such as 00:01:05 - 00:01:20.
                if (PossibleMachineStartTime.HasValue)
                {
                    if (PossibleMachineEndTime.HasValue)
                    {
                        return $"{PossibleMachineStartTime.Value.RoundSeconds()} - {PossibleMachineEndTime.Value.RoundSeconds()}";
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Шифр продукции
        /// </summary>
        public string ProductCode { get; set; }

        /// <summary>
        /// Имя продукции
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Номер программы
        /// </summary>
        public int? ProgramVersionNumber { get; set; }

        /// <summary>
        /// Finds the shortest window from list[i] to list[j] that holds at least the fraction value
        /// of all items, for example 0.8 for 80 percent. The list must already be sorted ascending
        /// by the measure func returns. Example: times 10, 12, 13, 20 and 30 s with value 0.6 need
        /// three items. Start 10 gives 10–13 (3 s); start 12 gives 12–20 (8 s, not kept); start 13
        /// gives 13–30 (not kept). From start 20 only two items remain, so the result is 10–13.
        /// </summary>
        private Tuple<TimeSpan, TimeSpan> GetPercentMinInterval<T>(double value, List<T> list, Func<T, TimeSpan> func)
        {
            var minLength = TimeSpan.MaxValue;
            var interval = Tuple.Create(TimeSpan.Zero, TimeSpan.Zero);

            var listCount = list.Count;
            for (var i = 0; i < list.Count; i++)
            {
                var isRight = false;
                var left = func.Invoke(list[i]);
                // Counting restarts for each start index, so currentCount is the number of items
                // from i through j inclusive.
                double currentCount = 0;

                for (var j = i; j < list.Count; j++)
                {
                    currentCount++;

                    if (currentCount / listCount >= value)
                    {
                        isRight = true;
                        var right = func.Invoke(list[j]);

                        var length = right - left;

                        // Ties keep the earlier window, because only a strictly shorter length
                        // replaces it.
                        if(length>= minLength)
                            break;

                        minLength = length;
                        interval = Tuple.Create(left, right);
                        
                        break;
                    }
                }

                // If the items from i to the end are too few, every later start has even fewer, so
                // the search stops here.
                if (!isRight)
                    break;
            }

            // MaxValue serves as the not-found marker. The result is null when no window
            // qualifies, as with an empty list or a value above 1; a value of 0 or less accepts a
            // single item and returns a zero-length window.
            return minLength == TimeSpan.MaxValue ? null : interval;
        }

        /// <summary>
        /// Конструктор <see cref="AssessmentTimeTableGroup" />.
        /// </summary>
        /// <param name="group"></param>
        /// <param name="goalInterval"></param>
        public AssessmentTimeTableGroup(IGrouping<(long, long?, string), AssessmentTimeInfo> group, double goalInterval)
        {
            // The key order is (operation id, program version id, program name); the operation id
            // may be replaced below by the one from the first record's technology.
            ProgramName = group.Key.Item3;
            ProgramVersionId = group.Key.Item2;
            OperationId = group.Key.Item1;

            // Ascending order makes list[0] the shortest and the last item the longest assessment
            // time, and the window search relies on it.
            var list = group.OrderBy(a => a.AssessmentTime).ToList();

            if (list.Any())
            {
                // All descriptive fields come from this single record, so differing product or
                // technology details in other records of the group are not reflected.
                var first = list[0];
                
                MinTime = list[0].AssessmentTime.RoundSeconds();
                MaxTime = list[list.Count - 1].AssessmentTime.RoundSeconds();
                ProgramVersionNumber = first.Program.VersionNumber;
                ProductName = first.Product.Name;
                ProductCode = first.Product.Code;
                ProductVersionId = first.Product.VersionId;
                CurrentAssessmentTime = first.Technology.Duration;
                OperationId = first.Technology.OperationId;
                StageName = first.Technology.StageName;
                OperationName = first.Technology.OperationName;
                TechnologyVersionName = first.Technology.TechnologyName;
                TechnologyId = first.Technology.TechnologyId;
                TechnologyVersionId = first.Technology.TechnologyVersionId;
            }
            
            // Times are rounded by RoundSeconds before the search, so the interval ends are
            // rounded values, while the sort used the raw times.
            var assInterval = GetPercentMinInterval(goalInterval, list, i => i.AssessmentTime.RoundSeconds());
            
            if (assInterval != null)
            {
                PossibleAssessmentStartTime = assInterval.Item1;
                PossibleAssessmentEndTime = assInterval.Item2;
            }

            // The machine-time search needs records ordered by machine time, so the list is
            // rebuilt from the group in that order.
            list = @group.OrderBy(a => a.MachineTime).ToList();
            
            var machInterval = GetPercentMinInterval(goalInterval, list, i => i.MachineTime.RoundSeconds());

            if (machInterval != null)
            {
                PossibleMachineStartTime = machInterval.Item1;
                PossibleMachineEndTime = machInterval.Item2;
            }
        }
    }

    /// <summary>
    /// Ключ объединения сложного временного отчета
    /// </summary>
    public class AssessmentGroupKey: IEquatable<AssessmentGroupKey>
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

        /// <summary>
        /// Ids compare as nullables, so two missing ids are equal; names compare ordinally, and
        /// null equals null. The null check goes through the overloaded operator, which uses
        /// object.Equals and returns without calling back into this method.
        /// </summary>
        public bool Equals(AssessmentGroupKey other)
        {
            if (other == null) return false;

            if (ReferenceEquals(this, other)) return true;

            return OperationId == other.OperationId &&
                VersionId == other.VersionId && string.Equals(ProgramName, other.ProgramName);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;

            if (ReferenceEquals(this, obj)) return true;

            // An exact type match is required, so an instance of a derived type never equals a
            // base instance.
            if (obj.GetType() != GetType()) return false;

            return Equals((AssessmentGroupKey)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Nullable ids without a value hash to 0, as does a null name. Multiplying by 397
                // and XOR-ing mixes the fields, and unchecked lets the products wrap instead of
                // throwing on overflow.
                var hashCode = OperationId.GetHashCode();
                
                hashCode = (hashCode * 397) ^ VersionId.GetHashCode();

                hashCode = (hashCode * 397) ^ (ProgramName != null ? ProgramName.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// object.Equals handles null on either side and otherwise calls the overridden Equals, so
        /// the operators agree with Equals.
        /// </summary>
        public static bool operator ==(AssessmentGroupKey left, AssessmentGroupKey right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(AssessmentGroupKey left, AssessmentGroupKey right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// All three properties are get-only, so the hash stays stable while the key sits in a
        /// dictionary or grouping.
        /// </summary>
        public AssessmentGroupKey(long? operationId, long? versionId, string programName)
        {
            OperationId = operationId;
            VersionId = versionId;
            ProgramName = programName;
        }
    }
}
