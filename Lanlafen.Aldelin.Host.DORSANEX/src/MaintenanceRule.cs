using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Root of its own hierarchy. A rule belongs to exactly one maintenance profile and owns
	/// versioned details and attached media files.
	/// </summary>
	[HierarchyRoot]
	[Title("title_maintenanceRule")]
	[EntityType]
	public class MaintenanceRule : DORSANEXDomainObject, IMediaFileOwner, IVersionedObject, IHistoryOwner
	{
		/// <summary>
		/// Gets or sets the maintenance profile.
		/// </summary>
		[Field]
		[NotNullConstraint]
		public MaintenanceProfile MaintenanceProfile
		{
			get => GetFieldValue<MaintenanceProfile>(nameof(MaintenanceProfile));
			set => SetFieldValue(nameof(MaintenanceProfile), value);
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		[Field]
		[Title("title_name")]
		public string Name
		{
			get => GetFieldValue<string>(nameof(Name));
			set => SetFieldValue(nameof(Name), value);
		}

		/// <summary>
		/// Gets or sets the versions.
		/// </summary>
		[Field]
		[Title("title_versions")]
		[Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade, PairTo = nameof(MaintenanceRuleVersion.MaintenanceRule))]
		public DORSANEXEntitySet<MaintenanceRuleVersion> Versions { get => GetFieldValue<DORSANEXEntitySet<MaintenanceRuleVersion>>(nameof(Versions)); set => SetFieldValue(nameof(Versions), value); }

		/// <summary>
		/// Paired with MediaFile.Owner, so the set is filled by creating files with this rule as
		/// owner. The setter stays private.
		/// </summary>
		[Field]
		public DORSANEXEntitySet<MediaFile> MediaFiles
		{
			get => GetFieldValue<DORSANEXEntitySet<MediaFile>>(nameof(MediaFiles));
			private set => SetFieldValue(nameof(MediaFiles), value);
		}

		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		[Field]
		public MaintenanceRuleType Type
		{
			get => GetFieldValue<MaintenanceRuleType>(nameof(Type));
			set => SetFieldValue(nameof(Type), value);
		}

		/// <summary>
		/// Gets or sets the frequency.
		/// </summary>
		[Field]
		public int Frequency
		{
			get => GetFieldValue<int>(nameof(Frequency));
			set => SetFieldValue(nameof(Frequency), value);
		}

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		[Field]
		public string Description
		{
			get => GetFieldValue<string>(nameof(Description));
			set => SetFieldValue(nameof(Description), value);
		}

		/// <summary>
		/// Gets active version or null, if no active versions were found.
		/// </summary>
		public MaintenanceRuleVersion GetActiveVersion() => this.GetActiveVersion<MaintenanceRule, MaintenanceRuleVersion>();
		IVersion IVersionedObject.GetActiveVersion() => GetActiveVersion();

		/// <summary>
		/// Gets the versions.
		/// </summary>
		/// <value>
		/// The versions.
		/// </value>
		IEnumerable<IVersion> IVersionedObject.Versions => Versions;

		/// <summary>
		/// Numbers are one past the highest existing number, so a rule with no versions starts at
		/// 1, and versions numbered 1, 2 and 5 give 6. Gaps left by removed versions are not
		/// refilled.
		/// </summary>
		public int GetNextVersionNumber()
		{
			// DefaultIfEmpty keeps Max from throwing on an empty set. The versions are loaded into
			// memory rather than aggregated in the query.
			return Versions.AsEnumerable().Select(x => x.VersionNumber).DefaultIfEmpty(0).Max() + 1;
		}

		#region Constructors

		/// <summary>
		/// The profile is assigned before Initialize so the not-null constraint on
		/// MaintenanceProfile sees a value when initialization completes.
		/// </summary>
		public MaintenanceRule(MaintenanceProfile profile)
		{
			try
			{
				MaintenanceProfile = profile;
				Initialize(typeof(MaintenanceRule));
			}
			catch (Exception exception)
			{
				// Reports the failed construction to the ORM and then rethrows, so the caller
				// still gets the original exception.
				InitializationError(typeof(MaintenanceRule), exception);
				throw;
			}
		}

		protected MaintenanceRule(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion
	}
}
