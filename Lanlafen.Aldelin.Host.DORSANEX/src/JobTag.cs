/*
 * Stores a named tag attached to a job, with text, icon and colour values held as plain strings.
 * The unique index on owner and name lets each name appear once per job. The parameterless
 * constructor only runs base initialization, so all fields start unset and are filled through the
 * public setters.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System;
    using System.Runtime.Serialization;
    using Lanlafen.Orm;
    using Lanlafen.Orm.Configuration;
    using Lanlafen.Orm.Model;
    using Lanlafen.Orm.Weaving;

    /// <summary>
    /// Присоединенная метка и его содержимое.
    /// </summary>
    [Index(nameof(Owner), nameof(Name), Unique = true)]
    [HierarchyRoot]
    [EntityType]
    public class JobTag : DORSANEXDomainObject
    {
        /// <summary>
        /// Ссылка на задание.
        /// </summary>
        [Field]
        public Job Owner { get; set; }
 
        /// <summary>
        /// Название тэга.
        /// </summary>
        [Field]
        public string Name { get; set; }

        [Field]
        public string Text { get; set; }

        [Field]
        public string Icon { get; set; }

        [Field]
        public string Color { get; set; }

        /// <inheritdoc/>
        public JobTag()
			: base()
		{
            try
            {
                base.Initialize(typeof(JobTag));
            }
            catch (Exception exception)
            {
                // The failure is reported for this type before the same exception is rethrown to
                // the caller.
                base.InitializationError(typeof(JobTag), exception);
                throw;
            }
        }

        #region Serialization Support

        /// <inheritdoc/>
        protected JobTag(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }

        #endregion
    }
}
