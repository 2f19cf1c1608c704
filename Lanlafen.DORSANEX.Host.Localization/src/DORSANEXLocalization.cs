using System.Globalization;
using System.Runtime.Serialization;
using Lanlafen.Orm;

namespace Lanlafen.DORSANEX.Host.Localization
{
    /// <summary>
    /// One stored row of an entity's localizable fields for one culture. The host registers this
    /// assembly with the domain, so the localization entities of every module derive from here.
    /// </summary>
    public abstract class DORSANEXLocalization : Entity
    {
        [Field, Key]
        public long Id { get; private set; }

        /// <summary>
        /// The culture name (e.g. "ru-RU"), the key of the row within its entity's set.
        /// </summary>
        [Field(Length = 20, Nullable = false)]
        public string CultureName { get; private set; }

        public CultureInfo Culture => CultureInfo.GetCultureInfo(CultureName);

        protected DORSANEXLocalization(Session session, CultureInfo culture) : base(session)
        {
            CultureName = culture.Name;
        }

        protected DORSANEXLocalization(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected DORSANEXLocalization(Session session, EntityState state) : base(session, state)
        {
        }
    }

    /// <summary>
    /// The localization row of <typeparamref name="TTarget"/>; its entity lists the rows in a
    /// <see cref="DORSANEXLocalizationSet{TLocalization}"/> field named Localizations, and they go
    /// when the entity goes.
    /// </summary>
    public abstract class DORSANEXLocalization<TTarget> : DORSANEXLocalization where TTarget : Entity
    {
        [Field(Nullable = false)]
        [Association(PairTo = "Localizations", OnTargetRemove = OnRemoveAction.Cascade)]
        public TTarget Target { get; private set; }

        protected DORSANEXLocalization(Session session, CultureInfo culture, TTarget target) : base(session, culture)
        {
            Target = target;
        }

        protected DORSANEXLocalization(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected DORSANEXLocalization(Session session, EntityState state) : base(session, state)
        {
        }
    }
}
