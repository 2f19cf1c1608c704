/*
 * Defines a measure unit tied to one Measure, fixed at construction, whose Name and Symbol live in
 * the localization entries reached through the Localizations set's Current entry. Ratio is a
 * decimal whose precision and scale come from DomainConstants.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using System.Globalization;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[HierarchyRoot]
	[Title("title_measureUnit")]
	public class MeasureUnit : ReferenceBookBase, IDPALocalizable<MeasureUnitLocalization>
	{
		[Field]
		public DORSANEXLocalizationSet<MeasureUnitLocalization> Localizations { get; private set; }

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
		/// Unlike Name, no constraint requires a symbol, so it may be null or empty.
		/// </summary>
		[LocalizableField]
		public string Symbol
		{
			get
			{
				return Localizations.Current.Symbol;
			}
			set
			{
				Localizations.Current.Symbol = value;
			}
		}

		[Field(Precision = DomainConstants.DecimalPrecision, Scale = DomainConstants.DecimalScale)]
		public decimal Ratio { get; set; }

		/// <summary>
		/// Only the constructor assigns this, and the not-null constraint means a unit built with a
		/// null measure fails validation.
		/// </summary>
		[Field]
		[NotNullConstraint]
		public Measure Measure { get; private set; }

		public override string GetDisplayText()
		{
			return Name;
		}

		public MeasureUnit(Measure measure)
		{
			Measure = measure;
		}
	}

	[HierarchyRoot]
	public class MeasureUnitLocalization : DORSANEXLocalization<MeasureUnit>, ILocalizationData
	{
		public MeasureUnitLocalization(Session session, CultureInfo culture, MeasureUnit target) : base(session, culture, target)
		{
		}

		[Field]
		public string Name { get; set; }

		[Field]
		public string Symbol { get; set; }
	}
}
