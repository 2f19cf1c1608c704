/*
 * Stores one output record for a production job: a timestamped quantity split into accepted,
 * undefined and rejected parts, the operator who produced it, an optional approver and comment,
 * and the component consumption linked to it. The constructor does not set Job, so the caller must
 * assign it after creating the record. Both user associations cascade on target removal, so
 * deleting either the operator or the approver also deletes this output record.
 */
using System;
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
	/// <summary>
	/// A represension of output operator/equpiment job operation run.
	/// </summary>
	[HierarchyRoot]
	[EntityType]
	public partial class OperatorEquipmentJobOutput : DORSANEXDomainObject
	{
		#region Properties
		/// <summary>
		/// Public setter, and never filled in by the constructor below.
		/// </summary>
		[Field]
		public ProductionJob Job{ get; set; }

		[Field]
		public DateTimeOffset Timestamp { get; set; }

		/// <summary>
		/// Embedded QuantityField structure, which converts implicitly to and from Quantity.
		/// </summary>
		[Field]
		public QuantityField Quantity{ get; set; }

		[Field]
		public string Comment { get; set; }

		/// <summary> The operator who made the actual output </summary>
		[Field]
		[Association(OnTargetRemove = OnRemoveAction.Cascade)]
		public User Operator { get; set; }

		/// <summary> The approver of the product </summary>
		[Field]
		[Association(OnTargetRemove = OnRemoveAction.Cascade)]
		public User Approver { get; set; }

		/// <summary> Associated component consumption </summary>
		[Field]
		public DORSANEXEntitySet<ComponentConsumption> ComponentConsumption { get; private set; }

		#endregion

		/// <summary>
		/// The comment and the approver are optional and default to null. ComponentConsumption
		/// starts empty here.
		/// </summary>
		public OperatorEquipmentJobOutput
		(User @operator, DateTimeOffset timestamp, QuantityField quantity, string comment = null, User approver = null)
		{
			Operator  = @operator;
			Timestamp = timestamp;
			Quantity  = quantity;
			Comment   = comment;
			Approver  = approver;
		}
	}
}
