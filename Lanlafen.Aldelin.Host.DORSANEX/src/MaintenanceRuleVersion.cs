/*
 * Holds the spare parts, materials, personnel and technological card text for one version of a
 * maintenance rule, and points back to that rule, whose Versions set is paired with this
 * reference. The base Version class reaches the rule through GetOwner. GetVersionClone starts a
 * new version from this one's text. ValidateVersionStatusChange refuses to activate a version
 * while any version of the same rule is already active.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[HierarchyRoot]
	[EntityType]
	public class MaintenanceRuleVersion : Host.DORSANEX.Version, IHistoryOwner
	{
		#region Data accessors.

		/// <summary>
		/// Gets or sets the maintenance rule.
		/// </summary>
		[Field]
		[NotNullConstraint]
		[IgnoreHistory]
		[Title("title_maintenanceRule")]
		public MaintenanceRule MaintenanceRule
		{
			get => GetFieldValue<MaintenanceRule>(nameof(MaintenanceRule));
			set => SetFieldValue(nameof(MaintenanceRule), value);
		}

		/// <summary>
		/// Gets or sets the spareparts.
		/// </summary>
		/// <value>
		/// The spareparts.
		/// </value>
		[Field, Title("title_maintenanceRuleSpareParts")]
		public string SpareParts
		{
			get { return GetFieldValue<string>(nameof(SpareParts)); }
			set { SetFieldValue(nameof(SpareParts), value); }
		}

		/// <summary>
		/// Gets or sets the materials.
		/// </summary>
		/// <value>
		/// The materials.
		/// </value>
		[Field, Title("title_maintenanceRuleMaterials")]
		public string Materials
		{
			get { return GetFieldValue<string>(nameof(Materials)); }
			set { SetFieldValue(nameof(Materials), value); }
		}

		/// <summary>
		/// Gets or sets the personnel.
		/// </summary>
		/// <value>
		/// The personnel.
		/// </value>
		[Field, Title("title_maintenanceRulePersonnel")]
		public string Personnel
		{
			get { return GetFieldValue<string>(nameof(Personnel)); }
			set { SetFieldValue(nameof(Personnel), value); }
		}

		/// <summary>
		/// Gets or sets the technological card.
		/// </summary>
		/// <value>
		/// The technological card.
		/// </value>
		[Field, Title("title_maintenanceRuleTechnologicalCard")]
		public string TechnologicalCard
		{
			get { return GetFieldValue<string>(nameof(TechnologicalCard)); }
			set { SetFieldValue(nameof(TechnologicalCard), value); }
		}

		#endregion

		/// <summary>
		/// Returns the required MaintenanceRule reference that the constructor sets, so the owner
		/// is known from construction on.
		/// </summary>
		protected override IVersionedObject GetOwner() => MaintenanceRule;

		public override IVersion GetVersionClone()
		{
			// Only the four text fields are copied into a new version of the same rule in the same
			// session; version number and status are not copied here.
			return new MaintenanceRuleVersion(MaintenanceRule, Session)
			{
				SpareParts = SpareParts,
				Materials = Materials,
				Personnel = Personnel,
				TechnologicalCard = TechnologicalCard,
			};
		}

		/// <summary>
		/// For version 3 of a rule named "Pump check" this gives "Pump check #3";
		/// MaintenanceRuleVersionCompilers builds the same text inside queries.
		/// </summary>
		public string Name => $"{MaintenanceRule.Name} #{VersionNumber}";

		#region Constructors

		protected override void ValidateVersionStatusChange(Status oldVersionStatus, Status newVersionStatus)
		{
			// The base checks run first, so their errors take precedence over the single-active
			// rule below.
			base.ValidateVersionStatusChange(oldVersionStatus, newVersionStatus);
			// Only a move to Active is restricted here; every other transition passes once the
			// base checks accept it.
			if (newVersionStatus != Status.Active)
				return;
			// If any version in the rule's Versions set is already Active, the change is rejected
			// with a localized message, so two versions of one rule cannot be active at once
			// through this path.
			if (MaintenanceRule.Versions.Any(v => v.VersionStatus == Status.Active))
				throw new Exception(ResourceManager.GetString("canNotActivateVersionOnlySingleVersionCanBeActive"));
		}

		public MaintenanceRuleVersion(MaintenanceRule rule,
			Session session)
			: base(session)
		{
			try
			{
				MaintenanceRule = rule;
				Initialize(typeof(MaintenanceRuleVersion));
			}
			catch (Exception exception)
			{
				// The failure is reported and then rethrown, so the caller gets the exception and
				// no half-built version.
				InitializationError(typeof(MaintenanceRuleVersion), exception);
				throw;
			}
		}

		protected MaintenanceRuleVersion(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion
	}
}
