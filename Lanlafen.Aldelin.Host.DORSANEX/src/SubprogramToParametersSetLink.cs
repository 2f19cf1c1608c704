/*
 * Assigns one control-program parameters set to one subprogram link, that is, to a subprogram as
 * it is used in a particular control program version. The constructor requires both references and
 * throws ArgumentNullException for either one if it is null. The private setters keep both
 * references fixed afterwards.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Orm.Linq;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// The unique index allows a given parameters set to be attached to a given subprogram link
    /// only once.
    /// </summary>
    [HierarchyRoot]
    [EntityType]
    [Index("SubprogramLink", "ParametersSet", Unique = true)]
    public class SubprogramToParametersSetLink : DORSANEXDomainObject
    {
        /// <summary>
        /// Gets the subprogram of control program this parameters set is assigned to.
        /// </summary>
        [Field, NotNullConstraint]
        public SubprogramToControlProgramVersionLink SubprogramLink
        {
            // This is the field that SubprogramToControlProgramVersionLink.ParametersSetLinks
            // names in its PairTo, making this the other end of that collection.
            get { return GetFieldValue<SubprogramToControlProgramVersionLink>(nameof(SubprogramLink)); }
            private set { SetFieldValue(nameof(SubprogramLink), value); }
        }

        /// <summary>
        /// Gets the parameters set value.
        /// </summary>
        [Field, NotNullConstraint]
        public ControlProgramParametersSet ParametersSet
        {
            get { return GetFieldValue<ControlProgramParametersSet>(nameof(ParametersSet)); }
            private set { SetFieldValue(nameof(ParametersSet), value); }
        }

        #region Ctor

        public SubprogramToParametersSetLink(
            SubprogramToControlProgramVersionLink subprogramLink,
            ControlProgramParametersSet parametersSet)
            : base()
        {
            try
            {
                // The link is checked before the parameters set, so when both are null the
                // exception names subprogramLink.
                SubprogramLink = subprogramLink ?? throw new ArgumentNullException(nameof(subprogramLink));
                ParametersSet = parametersSet ?? throw new ArgumentNullException(nameof(parametersSet));
                Initialize(typeof(SubprogramToParametersSetLink));
            }
            catch (Exception ex)
            {
                InitializationError(typeof(SubprogramToParametersSetLink), ex);
                throw;
            }
        }

        #endregion
    }
}
