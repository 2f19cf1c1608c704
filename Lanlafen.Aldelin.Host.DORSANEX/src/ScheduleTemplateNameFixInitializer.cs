/*
 * Fills in missing localized names of schedule templates: for each template, a first pass over the
 * supported languages notes whether any language lacks a name and keeps a name that does exist,
 * and a second pass copies that name into every language where the name is null.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Шаблон расписания. Исправление дубликатов локализации наименований шаблонов расписаний.
    /// </summary>
    [DataInitializer("ScheduleTemplateNameFix")]
    public class ScheduleTemplateNameFixInitializer : IDataInitializer
    {
        /// <inheritdoc />
        public void OnInitialize()
        {
            foreach(var scheduleTemplate in Query.All<ScheduleTemplate>())
            {
                bool hasNonLocalizedName = false;
                // Holds the last non-null name met in the first pass; if no language has a name,
                // it stays null and the second pass changes nothing.
                string nameWithValue = null;

                LocalizationManager.ExecuteForSupportedLanguages(() =>
                {
                    if (scheduleTemplate.Name == null)
                    {
                        hasNonLocalizedName = true;
                        return;
                    }
                    nameWithValue = scheduleTemplate.Name;
                });

                if (hasNonLocalizedName)
                {
                    LocalizationManager.ExecuteForSupportedLanguages(() =>
                    {
                        if (scheduleTemplate.Name == null)
                        {
                            scheduleTemplate.Name = nameWithValue;
                        }
                    });
                }
            }
        }

        /// <inheritdoc />
        public void OnStart()
        {
        }
    }
}
