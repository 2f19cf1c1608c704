/*
 * Holds an accepted/undefined/rejected quantity triple as a structure embedded in entities, each
 * part stored as a decimal with the domain's shared precision and scale. Implicit conversions let
 * it stand in for Quantity in both directions, and Append adds a QuantityModel to it in place. The
 * setters are internal, so code outside the assembly can change a value only through Append or by
 * creating a new instance.
 */
using System.Collections.Concurrent;
using System.Security;
using Microsoft.Extensions.Logging;
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Lanlafen.Orm.Linq;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Services;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Orm.Providers;
using Lanlafen.Orm.Weaving;
using Lanlafen.DORSANEX.Common;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.LicenseManagement;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[StructureType]
	public partial class QuantityField : Structure
	{
		[Field(Precision = DomainConstants.DecimalPrecision, Scale = DomainConstants.DecimalScale)]
		public decimal Accepted { get; internal set; }

		[Field(Precision = DomainConstants.DecimalPrecision, Scale = DomainConstants.DecimalScale)]
		public decimal Undefined { get; internal set; }

		[Field(Precision = DomainConstants.DecimalPrecision, Scale = DomainConstants.DecimalScale)]
		public decimal Rejected { get; internal set; }

		/// <summary>
		/// Copies the three decimals into a new Quantity, so later changes to this field do not
		/// affect the result.
		/// </summary>
		public static implicit operator Quantity(QuantityField value)
			=> new Quantity(value.Accepted, value.Undefined, value.Rejected);

		public static implicit operator QuantityField(Quantity value)
			=> new QuantityField(value);

		public void Append(QuantityModel quantity)
		{
			// Each part is added on its own: 5/1/0 plus 2/0/1 gives 7/1/1. Decimal addition throws
			// OverflowException if a sum goes beyond the decimal range.
			Accepted   += quantity.Accepted;
			Undefined  += quantity.Undefined;
			Rejected   += quantity.Rejected;
		}

		/// <summary>
		/// Starts with all three parts at zero.
		/// </summary>
		public QuantityField() : this(decimal.Zero, decimal.Zero, decimal.Zero)
		{
		}

		public QuantityField(Quantity quantity) : this(quantity.Accepted, quantity.Undefined, quantity.Rejected)
		{
		}

		public QuantityField(decimal accepted, decimal undefined, decimal rejected)
		{
			Accepted  = accepted;
			Undefined = undefined;
			Rejected  = rejected;
		}
	}
}
