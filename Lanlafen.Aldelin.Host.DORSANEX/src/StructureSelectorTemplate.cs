/*
 * Stores a named, localizable template that groups a set of equipment and a set of departments,
 * together with the user who created it and a flag marking it as system-wide. The author is given
 * to the constructor and has a private setter, so it cannot be reassigned from outside the class.
 * Name is kept in the current localization entry rather than in a field of its own.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Title("title_profilesWorkCentersAndDepartments")]
    [HierarchyRoot]
    [EntityType]
    public class StructureSelectorTemplate : ReferenceBookBase, IDPALocalizable<StructureSelectorTemplateLocalization>
    {
        /// <summary>
        /// Name.
        /// </summary>
        [Title("title_name"), LocalizableField, NotNullOrEmptyConstraint]
        public string Name
        {
            get
            {
                // Reading or writing Name touches only the current localization entry; entries for
                // other languages keep their own names.
                return Localizations.Current.Name;
            }
            set
            {
                Localizations.Current.Name = value;
            }
        }

        /// <summary>
        /// Returns <see cref="DORSANEXLocalizationSet{TLocalization}"/>, which stores localizations for current entity.
        /// </summary>
        [Field]
        public DORSANEXLocalizationSet<StructureSelectorTemplateLocalization> Localizations
        {
            get { return GetFieldValue<DORSANEXLocalizationSet<StructureSelectorTemplateLocalization>>(nameof(Localizations)); }
            private set { SetFieldValue(nameof(Localizations), value); }
        }

        /// <summary>
        /// Cоздатель шаблона.
        /// </summary>
        [Field, NotNullConstraint, Title("title_author")]
        public DorsanexUser Author
        {
            // The private setter means the constructor is the only place in this class that
            // assigns the author; NotNullConstraint marks it as required.
            get { return GetFieldValue<DorsanexUser>(nameof(Author)); }
            private set { SetFieldValue(nameof(Author), value); }
        }


        /// <summary>
        /// Явяется ли шаблон общим (Общий = системно определенный)?
        /// </summary>
        [Field, Title("title_common")]
        public bool IsSystem
        {
            // The title key calls this flag "common"; in the sense of the existing summary, common
            // and system-defined are the same thing.
            get { return GetFieldValue<bool>(nameof(IsSystem)); }
            set { SetFieldValue(nameof(IsSystem), value); }
        }

        /// <summary>
        /// Both association ends are set to Clear rather than Cascade, so removing the template or
        /// an equipment item only drops the link between them.
        /// </summary>
        [Field, Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Clear)]
        public EntitySet<Equipment> Equipments
        {
            get { return GetFieldValue<EntitySet<Equipment>>(nameof(Equipments)); }
            set { SetFieldValue(nameof(Equipments), value); }
        }

        /// <summary>
        /// Departments use the same Clear-on-either-side settings as Equipments, so removal never
        /// cascades through this template.
        /// </summary>
        [Field, Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Clear)]
        public EntitySet<DORSANEXDepartment> Departments
        {
            get { return GetFieldValue<EntitySet<DORSANEXDepartment>>(nameof(Departments)); }
            set { SetFieldValue(nameof(Departments), value); }
        }


        public override string GetDisplayText()
        {
            // The display text is the localized Name of whichever language entry is current.
            return Name;
        }

        #region C-тор

        public StructureSelectorTemplate(DorsanexUser author)
        {
            try
            {
                // Author is assigned before Initialize so that it is already present when
                // initialization runs.
                Author = author;
                Initialize(typeof(StructureSelectorTemplate));
            }
            catch (Exception ex)
            {
                // The error is reported with the concrete type and then rethrown unchanged, so
                // callers still receive the original exception.
                InitializationError(typeof(StructureSelectorTemplate), ex);
                throw;
            }
        }

        #endregion
    }
}
