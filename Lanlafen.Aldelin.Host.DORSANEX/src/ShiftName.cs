/*
 * Defines a shift-name reference book entity. Its Name is read and written through the current
 * entry of its localization set, while Guid, the working-time flag, the default flag and Color are
 * stored as plain fields. The constructor assigns a fresh Guid and a random hex color before
 * Initialize runs. Any failure is reported through InitializationError and then rethrown.
 */
using System.Drawing;
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Guid carries a unique index, so no two rows may share a Guid; the constructor supplies a new
    /// one for each instance it builds.
    /// </summary>
    [Title("title_shiftName")]
    [HierarchyRoot]
    [EntityType]
    [Index("Guid", Unique = true)]
    public class ShiftName : ReferenceBookBase, IDPALocalizable<ShiftNameLocalization>
    {
        /// <summary>
        /// Returns unique name identifier.
        /// </summary>
        [Field, IgnoreInGrid, IgnoreInEdit]
        public Guid Guid
        {
            get { return GetFieldValue<Guid>(nameof(Guid)); }
            set { SetFieldValue(nameof(Guid), value); }
        }

        /// <summary>
        /// Name.
        /// </summary>
        [Title("title_name"), LocalizableField, NotNullOrEmptyConstraint]
        public string Name
        {
            get
            {
                // Name has no storage of its own and goes through Localizations.Current, so the
                // value read or written depends on which localization entry is current.
                return Localizations.Current.Name;
            }
            set
            {
                Localizations.Current.Name = value;
            }
        }

        /// <summary>
        /// Color.
        /// </summary>
        [Title("Title_IsWorkingTime"), Field]
        public bool IsWorkingTime
        {
            get { return GetFieldValue<bool>(nameof(IsWorkingTime)); }
            set { SetFieldValue(nameof(IsWorkingTime), value); }
        }

        [Field, IgnoreInGrid, IgnoreInEdit]
        public bool IsDefault
        {
            get { return GetFieldValue<bool>(nameof(IsDefault)); }
            set { SetFieldValue(nameof(IsDefault), value); }
        }

        [Title("title_color"), Field, NotNullOrEmptyConstraint, ColorColumnGrid]
        [ColorField]
        public string Color
        {
            get
            {
                return GetFieldValue<string>(nameof(Color));
            }
            set
            {
                SetFieldValue(nameof(Color), value);
            }
        }

        /// <summary>
        /// Returns <see cref="DORSANEXLocalizationSet{TLocalization}"/>, which stores localizations for current entity.
        /// </summary>
        [Field]
        public DORSANEXLocalizationSet<ShiftNameLocalization> Localizations
        {
            get { return GetFieldValue<DORSANEXLocalizationSet<ShiftNameLocalization>>(nameof(Localizations)); }
            private set { SetFieldValue(nameof(Localizations), value); }
        }

        public override string GetDisplayText()
        {
            // The display text is the current localization's name, so it follows the same language
            // selection as Name.
            return Name;
        }


        #region С-тор

        public ShiftName() :
            base()
        {
            try
            {
                // A new Guid is assigned on every construction, which keeps the unique Guid index
                // satisfied for new rows.
                Guid = Guid.NewGuid();
                var rnd = new Random();
                // Each channel is a value from 0 to 255 written as two uppercase hex digits, so
                // 10, 255 and 60 give "#0AFF3C". The result always has seven characters, which
                // gives Color a non-empty value for its NotNullOrEmptyConstraint.
                Color = $"#{rnd.Next(256):X2}{rnd.Next(256):X2}{rnd.Next(256):X2}";
                // Initialize runs last, after Guid and Color already hold values.
                Initialize(typeof(ShiftName));
            }
            catch (Exception ex)
            {
                // The failure is passed to InitializationError along with the concrete type, and
                // "throw;" then rethrows the original exception with its stack trace intact.
                InitializationError(typeof(ShiftName), ex);
                throw;
            }
        }

        #endregion
    }
}
