/*
 * Records one microservice: its Guid, version string, address parts (scheme, host, port), internal
 * and display names, synchronization state, last synchronization time and its route settings.
 * Nothing in this class changes these values on its own; they hold whatever callers set.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[HierarchyRoot]
	[EntityType]
	public class MicroserviceSettings : DORSANEXDomainObject
	{
		[Field]
		public Guid Guid
		{
			get => GetFieldValue<Guid>(nameof(Guid));
			set => SetFieldValue(nameof(Guid), value);
		}
		[Field]
		public string Version
		{
			get => GetFieldValue<string>(nameof(Version));
			set => SetFieldValue(nameof(Version), value);
		}
		[Field]
		public string Host
		{
			get => GetFieldValue<string>(nameof(Host));
			set => SetFieldValue(nameof(Host), value);
		}
		[Field]
		public int Port
		{
			get => GetFieldValue<int>(nameof(Port));
			set => SetFieldValue(nameof(Port), value);
		}
		/// <summary>
		/// Scheme, Host and Port are stored as separate fields; nothing here joins them into one
		/// address.
		/// </summary>
		[Field]
		public string Scheme
		{
			get => GetFieldValue<string>(nameof(Scheme));
			set => SetFieldValue(nameof(Scheme), value);
		}
		[Field]
		public string Name
		{
			get => GetFieldValue<string>(nameof(Name));
			set => SetFieldValue(nameof(Name), value);
		}
		[Field]
		public string DisplayName
		{
			get => GetFieldValue<string>(nameof(DisplayName));
			set => SetFieldValue(nameof(DisplayName), value);
		}
		/// <summary>
		/// SynchronizationState and LastSynchronizationTime are plain stored fields, and this class
		/// never updates them.
		/// </summary>
		[Field]
		public MicroserviceSynchronizationState SynchronizationState
		{
			get => GetFieldValue<MicroserviceSynchronizationState>(nameof(SynchronizationState));
			set => SetFieldValue(nameof(SynchronizationState), value);
		}
		[Field]
		public DateTimeOffset LastSynchronizationTime
		{
			get => GetFieldValue<DateTimeOffset>(nameof(LastSynchronizationTime));
			set => SetFieldValue(nameof(LastSynchronizationTime), value);
		}

		[Field]
		[Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
		public EntitySet<MicroserviceRouteSettings> MicroserviceRouteSettings
		{
			get => GetFieldValue<EntitySet<MicroserviceRouteSettings>>(nameof(MicroserviceRouteSettings));
			set => SetFieldValue(nameof(MicroserviceRouteSettings), value);
		}

		/// <summary>
		/// Same pattern as the route settings class: the private constructor takes a session and
		/// the public one does not, and both rethrow any initialization failure after reporting it.
		/// </summary>
		private MicroserviceSettings(Session session)
			: base(session)
		{
			try
			{
				Initialize(typeof(MicroserviceSettings));
			}
			catch (Exception exception)
			{
				InitializationError(typeof(MicroserviceSettings), exception);
				throw;
			}
		}

		public MicroserviceSettings()
		{
			try
			{
				Initialize(typeof(MicroserviceSettings));
			}
			catch (Exception exception)
			{
				InitializationError(typeof(MicroserviceSettings), exception);
				throw;
			}
		}

		protected MicroserviceSettings(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
