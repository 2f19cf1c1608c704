/*
 * Links one subprogram into one version of a control program, forming a row of a many-to-many
 * relation between versions and subprograms. Each link owns the parameter-set links that point
 * back to it through their SubprogramLink field. Both ends are required: the constructor rejects
 * null for either one, and the private setters keep them fixed afterwards.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Orm.Linq;
using System;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// The unique index over the pair means a given subprogram can appear only once in a given
    /// control program version.
    /// </summary>
    [HierarchyRoot]
    [EntityType]
    [Index("VersionOfControlProgram", "Subprogram", Unique = true)]
    [Title("title_subprogramToControlProgramVersionLink")]
    public class SubprogramToControlProgramVersionLink : DORSANEXDomainObject
    {
        /// <summary>
        /// Gets the version of control program this subprogram is contained in.
        /// </summary>
        [Field, NotNullConstraint]
        public VersionOfControlProgram VersionOfControlProgram
        {
            get { return GetFieldValue<VersionOfControlProgram>(nameof(VersionOfControlProgram)); }
            private set { SetFieldValue(nameof(VersionOfControlProgram), value); }
        }

        /// <summary>
        /// Gets the child subprogram that control program consists of.
        /// </summary>
        [Field, NotNullConstraint, Association(OnOwnerRemove = OnRemoveAction.None, OnTargetRemove = OnRemoveAction.Cascade)]
        public ReferenceBookOfSubprograms Subprogram
        {
            // Under this association, removing the subprogram cascades to this link. Removing the
            // link itself leaves the subprogram untouched, because OnOwnerRemove is None.
            get { return GetFieldValue<ReferenceBookOfSubprograms>(nameof(Subprogram)); }
            private set { SetFieldValue(nameof(Subprogram), value); }
        }

        /// <summary>
        /// Gets the collection of parameters sets assigned in this particular version of control program.
        /// </summary>
        [Field, Association(PairTo = "SubprogramLink", OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
        public DORSANEXEntitySet<SubprogramToParametersSetLink> ParametersSetLinks
        {
            // PairTo ties this set to SubprogramToParametersSetLink.SubprogramLink as its inverse.
            // Removing this link cascades to its parameter-set links, and removing one of those
            // clears it from the set.
            get { return GetFieldValue<DORSANEXEntitySet<SubprogramToParametersSetLink>>(nameof(ParametersSetLinks)); }
            set { SetFieldValue(nameof(ParametersSetLinks), value); }
        }

        #region Ctor

        public SubprogramToControlProgramVersionLink(
            VersionOfControlProgram versionOfControlProgram,
            ReferenceBookOfSubprograms subprogram)
            : base()
        {
            try
            {
                // The null checks throw inside the try block, so an ArgumentNullException also
                // passes through InitializationError before it reaches the caller.
                VersionOfControlProgram = versionOfControlProgram ?? throw new ArgumentNullException(nameof(versionOfControlProgram));
                Subprogram = subprogram ?? throw new ArgumentNullException(nameof(subprogram));
                // Initialize runs only once both required references are in place.
                Initialize(typeof(SubprogramToControlProgramVersionLink));
            }
            catch (Exception ex)
            {
                InitializationError(typeof(SubprogramToControlProgramVersionLink), ex);
                throw;
            }
        }

        #endregion
    }
}
