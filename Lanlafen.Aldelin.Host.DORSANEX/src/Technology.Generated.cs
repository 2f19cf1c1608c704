/*
 * A technology that belongs to a product version, written by an author, and holds numbered
 * versions. The constructor passes the author to the base and assigns Name and ProductVersion,
 * then calls Initialize. A failure goes to InitializationError and is rethrown. Name carries a
 * unique index whose name equals UNIQUE_NAME_CONSTRAINT, so code can match that constraint by
 * name. ExternalIdentifier is indexed but not unique.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	using Lanlafen.Orm;
	using Lanlafen.Orm.Weaving;
	using Lanlafen.Orm.Validation;
	using Lanlafen.Orm.Model;
	using System;
	using Lanlafen.Aldelin.Host.Base;
	using Lanlafen.Aldelin.Host.Security;
	
	
	[HierarchyRoot()]
	[Index("Name", Unique=true, Name="Technology.IX_Name")]
	[Index("ExternalIdentifier")]
	[TitleAttribute("title_technology")]
	[EntityTypeAttribute()]
	public partial class Technology : HasAuthorBase, IHistoryOwner, IDPADomainObject
	{
        /// <summary>
        /// Имя уникального ограничения на техпроцессы.
        /// </summary>
        public const string UNIQUE_NAME_CONSTRAINT = "Technology.IX_Name";

		
		// Constructors
		
		public Technology(string name, ProductVersion productVersion, User author) : 
                base(author)
		{
			try {
				// Initializing associations
				this.Name = name;
				// ProductVersion has a private setter, so it can only be chosen here.
				this.ProductVersion = productVersion;
				this.Initialize(typeof(Technology));
			}
			catch (Exception exception) {
				this.InitializationError(typeof(Technology), exception);
				throw;
			}
		}
		
		// Properties
		
		[Field(Nullable=true)]
		public string ExternalIdentifier
		{
			// This field is optional and indexed without uniqueness, so several technologies may
			// share one value or have none.
			get
			{
				return this.GetFieldValue<string>("ExternalIdentifier");
			}
			set
			{
				this.SetFieldValue<string>("ExternalIdentifier", value);
			}
		}
		
		/// <summary>
		/// Name must be neither null nor empty and must be unique across all technologies. It is
		/// marked IgnoreReadOnly, unlike the other fields.
		/// </summary>
		[Field()]
		[TitleAttribute("title_name")]
		[NotNullOrEmptyConstraint()]
		[IgnoreReadOnlyAttribute()]
		public string Name
		{
			get
			{
				return this.GetFieldValue<string>("Name");
			}
			set
			{
				this.SetFieldValue<string>("Name", value);
			}
		}
		
		[Field()]
		[TitleAttribute("title_description")]
		public string Description
		{
			get
			{
				return this.GetFieldValue<string>("Description");
			}
			set
			{
				this.SetFieldValue<string>("Description", value);
			}
		}
		
		[Field()]
		[TitleAttribute("title_productVersion")]
		[NotNullConstraint()]
		public ProductVersion ProductVersion
		{
			get
			{
				return this.GetFieldValue<ProductVersion>("ProductVersion");
			}
			private set
			{
				this.SetFieldValue<ProductVersion>("ProductVersion", value);
			}
		}
		
		/// <summary>
		/// Removing a version drops it from this set. Removing the technology removes its versions.
		/// </summary>
		[Field()]
		[TitleAttribute("title_versions")]
		[Association(OnTargetRemove=OnRemoveAction.Cascade, OnOwnerRemove=OnRemoveAction.Clear, PairTo="Technology")]
		public DORSANEXEntitySet<TechnologyVersion> Versions
		{
			// The inverse side of TechnologyVersion.Technology. Only the ORM fills this set,
			// because the setter is private.
			get
			{
				return this.GetFieldValue<DORSANEXEntitySet<TechnologyVersion>>("Versions");
			}
			private set
			{
				this.SetFieldValue<DORSANEXEntitySet<TechnologyVersion>>("Versions", value);
			}
		}
    }
}
