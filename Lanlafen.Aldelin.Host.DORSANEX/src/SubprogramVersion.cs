/*
 * Represents one numbered version of a subprogram and holds its file, file name and format. A new
 * version takes its number from the subprogram's GetNextVersionNumber, either when created
 * directly or when GetVersionClone copies an existing version. A copy gets its own File built from
 * the source's name and data. Status changes first pass the base rules and then an added check
 * that refuses activation while any version of the subprogram already has Active status.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Orm.Linq;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// The unique index over Subprogram and VersionNumber relies on GetNextVersionNumber handing
    /// out numbers that are not yet used for that subprogram.
    /// </summary>
    [HierarchyRoot]
    [EntityType]
    [Index("Subprogram", "VersionNumber", Unique = true)]
    public class SubprogramVersion : Version, IHistoryOwner
    {
        /// <summary>
        /// Gets or sets the subprogram that the version belongs to.
        /// </summary>
        [Field, NotNullConstraint, IgnoreHistory]
        public ReferenceBookOfSubprograms Subprogram
        {
            get { return GetFieldValue<ReferenceBookOfSubprograms>(nameof(Subprogram)); }
            set { SetFieldValue(nameof(Subprogram), value); }
        }

        /// <summary>
        /// Gets or sets the file of this subprogram version.
        /// </summary>
        [Field, AssociationAttribute(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear), Title("title_file"), IgnoreInGrid, IgnoreInEdit]
        public File File
        {
            get { return GetFieldValue<File>(nameof(File)); }
            set { SetFieldValue(nameof(File), value); }
        }

        [Field, Title("title_fileName")]
        public string FileName
        {
            get { return GetFieldValue<string>(nameof(FileName)); }
            set { SetFieldValue(nameof(FileName), value); }
        }

        [Field, Title("title_fileFormat")]
        public FileFormat FileFormat
        {
            get { return GetFieldValue<FileFormat>(nameof(FileFormat)); }
            set { SetFieldValue(nameof(FileFormat), value); }
        }


        public override IVersion GetVersionClone()
        {
            // A clone takes the subprogram's next number, not the source's number. For example,
            // cloning version 2 when the next number is 4 produces a version 4 with version 2's
            // file data.
            return new SubprogramVersion(this, Subprogram.GetNextVersionNumber());
        }

        protected override IVersionedObject GetOwner()
        {
            // The owner passed to the base Version logic is the subprogram this version belongs
            // to.
            return Subprogram;
        }

        protected override void ValidateVersionStatusChange(Status oldVersionStatus, Status newVersionStatus)
        {
            // The base rules run first, and the single-active rule below applies only when the
            // target status is Active.
            base.ValidateVersionStatusChange(oldVersionStatus, newVersionStatus);

            if (newVersionStatus == Status.Active)
            {
                // Any version of the same subprogram that is already Active blocks this change.
                // The exception text is looked up by resource key.
                if (Subprogram.Versions.Any(v => v.VersionStatus == Status.Active))
                    throw new Exception(ResourceManager.GetString("canNotActivateVersionOnlySingleVersionCanBeActive"));
            }
        }

        /// <summary>
        /// Name is computed and not stored, so a subprogram named "Drill" at version 3 gives "Drill
        /// #3". The compiler below must build the same text for queries.
        /// </summary>
        public string Name => $"{Subprogram.Name} #{VersionNumber}";


        #region С-тор

        /// <summary>
        /// The base constructor receives the next version number before the body runs. A null
        /// subprogram therefore fails while that argument is evaluated, before the try block, and
        /// InitializationError is not called.
        /// </summary>
        public SubprogramVersion(ReferenceBookOfSubprograms subprogram) : base(subprogram.GetNextVersionNumber())
        {
            try
            {
                Subprogram = subprogram;
                // The file name starts out as the subprogram's name until it is changed.
                FileName = subprogram.Name;
                Initialize(typeof(SubprogramVersion));
            }
            catch (Exception ex)
            {
                InitializationError(typeof(SubprogramVersion), ex);
                throw;
            }
        }

        public SubprogramVersion(SubprogramVersion source, int versionNumber) : base(source, versionNumber)
        {
            try
            {
                if (source == null)
                    throw new ArgumentNullException(nameof(source));

                Subprogram = source.Subprogram;

                // The file name and format are copied as values from the source.
                FileName = source.FileName;
                FileFormat = source.FileFormat;
                // A new File is built from the source's name and data so the copy owns its own
                // file, because replacing a version's file removes the old one.
                if (source.File != null)
                    File = new File(source.File.FileName, source.File.Data);

                Initialize(typeof(SubprogramVersion));
            }
            catch (Exception ex)
            {
                InitializationError(typeof(SubprogramVersion), ex);
                throw;
            }
        }

        /// <summary>
        /// This constructor takes only a session, sets no fields and only runs Initialize.
        /// </summary>
        private SubprogramVersion(Session session) : base(session)
        {
            try
            {
                Initialize(typeof(SubprogramVersion));
            }
            catch (Exception ex)
            {
                InitializationError(typeof(SubprogramVersion), ex);
                throw;
            }
        }

        #endregion
    }

    /// <summary>
    /// Supplies an expression for the computed SubprogramVersion.Name property, registered through
    /// Compiler for its getter, so that queries which use Name can be translated.
    /// </summary>
    [CompilerContainer(typeof(System.Linq.Expressions.Expression))]
    public static class SubprogramVersionCompilers
    {
        [Compiler(typeof(SubprogramVersion), "Name", TargetKind.PropertyGet)]
        public static System.Linq.Expressions.Expression GetSubprogramVersionName(
            System.Linq.Expressions.Expression d)
        {
            // The lambda repeats the getter's format of subprogram name, a space, "#", then the
            // version number; if either one changes, both must be changed to match.
            return ((System.Linq.Expressions.Expression<Func<SubprogramVersion, string>>)
                (version => version.Subprogram.Name + " #" + version.VersionNumber)).BindParameters(d);
        }
    }
}
