using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DORSANEX.Core.Localization;
using Lanlafen.Orm;
using FieldInfo = Lanlafen.Orm.Model.FieldInfo;

namespace Lanlafen.DORSANEX.Host.Localization
{
    /// <summary>
    /// The localization rows of one entity, one per culture.
    /// </summary>
    public class DORSANEXLocalizationSet<TLocalization> : EntitySet<TLocalization> where TLocalization : DORSANEXLocalization
    {
        protected DORSANEXLocalizationSet(Entity owner, FieldInfo field) : base(owner, field)
        {
        }

        /// <summary>
        /// The row of the culture the code runs in (LocalizationManager.CurrentCulture), created
        /// when the entity has none for it yet.
        /// </summary>
        public TLocalization Current => this[LocalizationManager.CurrentCulture];

        public TLocalization this[CultureInfo culture] => TryGet(culture) ?? Create(culture);

        public TLocalization TryGet(CultureInfo culture) => this.FirstOrDefault(localization => localization.CultureName == culture.Name);

        private TLocalization Create(CultureInfo culture)
        {
            // Localization entities take (Session, CultureInfo, target) and attach themselves to
            // the target, which puts them into this set.
            var localization = (TLocalization)Activator.CreateInstance(typeof(TLocalization),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new object[] { Session, culture, Owner }, null);
            if (!Contains(localization))
                Add(localization);
            return localization;
        }
    }
}
