/*
 * Keeps a persisted measure whose Name lives in MeasureLocalization rows, each tied to a session,
 * culture and target Measure, and is reached through the Localizations set's Current entry. A
 * measure must reference a main unit and is paired with MeasureUnit entities through their Measure
 * field.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using System.Globalization;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[HierarchyRoot]
	public class Measure : ReferenceBookBase, IDPALocalizable<MeasureLocalization>
	{
		[TitleAttribute("title_name")]
		[LocalizableField]
		[NotNullOrEmptyConstraint]
		public string Name
		{
			get
			{
				return Localizations.Current.Name;
			}
			set
			{
				Localizations.Current.Name = value;
			}
		}

		/// <summary>
		/// Its setter is private, so outside code cannot replace the set itself.
		/// </summary>
		[Field]
		public DORSANEXLocalizationSet<MeasureLocalization> Localizations { get; private set; }

		[Field]
		[NotNullConstraint]
		public MeasureUnit MainMeasureUnit { get; set; }

		/// <summary>
		/// Removing the measure removes its units, while removing a unit only drops it from this
		/// set.
		/// </summary>
		[Field]
		[Association(PairTo = "Measure", OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
		public EntitySet<MeasureUnit> MeasureUnits { get; set; }

		public override string GetDisplayText()
		{
			return Name;
		}

		public Measure()
		{
		}
	}

	[HierarchyRoot]
	public class MeasureLocalization : DORSANEXLocalization<Measure>, ILocalizationData
	{
		public MeasureLocalization(Session session, CultureInfo culture, Measure target) : base(session, culture, target)
		{
		}

		[Field]
		public string Name { get; set; }
	}
}
