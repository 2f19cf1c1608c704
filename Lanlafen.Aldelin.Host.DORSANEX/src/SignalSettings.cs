using DORSANEX.Core.DO;
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Настройки группы отчетов для отправки по почте.
    /// </summary>
    [HierarchyRoot]
    [Title("title_emailNotificationReportSettings")]
    [EntityType]
    public abstract class EmailNotificationReportSettings : DORSANEXDomainObject
    {
        /// <summary>
        /// Тип периода дат отчета.
        /// </summary>
        [Field]
        [Title("title_period")]
        public PeriodType Period
        {
            get => GetFieldValue<PeriodType>();
            set => SetFieldValue(value);
        }

        /// <summary>
        /// Количество.
        /// </summary>
        [Field]
        [Title("title_count")]
        public int Count
        {
            // Read together with Period as a number of periods; the shown code places no lower
            // bound on it.
            get => GetFieldValue<int>();
            set => SetFieldValue(value);
        }

        /// <summary>
        /// Время окончания.
        /// </summary>
        [Field]
        [Title("title_endTime")]
        public TimeSpan? EndTime
        {
            // Nullable, so a report may carry no end time at all.
            get => GetFieldValue<TimeSpan?>();
            set => SetFieldValue(value);
        }
    }

    /// <summary>
    /// Настройки контекста Excel-отчета для отправки по почте.
    /// </summary>
    [Title("title_excelNotificationReportSettings")]
    [EntityType]
    public class ExcelNotificationReportSettings : EmailNotificationReportSettings
    {
        /// <summary>
        /// Идентификатор шаблона отчета.
        /// </summary>
        [Field]
        public Guid ReportTemplateId
        {
            // Not an entity reference, so nothing here checks that a template with this id exists.
            get => GetFieldValue<Guid>();
            set => SetFieldValue(value);
        }

        /// <summary>
        /// Настройки шаблона.
        /// </summary>
        [Field(DefaultValue = "{}", Nullable = false)]
        public string TemplateSettings
        {
            get => GetFieldValue<string>();
            set => SetFieldValue(value);
        }

        /// <summary>
        /// Разделять ли отчет по подразделениям.
        /// </summary>
        [Field]
        public bool SplitReportByDepartments
        {
            get => GetFieldValue<bool>();
            set => SetFieldValue(value);
        }
    }
}
