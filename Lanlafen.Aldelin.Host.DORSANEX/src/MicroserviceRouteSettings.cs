/*
 * Describes one route of a microservice: outgoing and incoming route strings, the allowed HTTP
 * methods, a socket flag and a link to the parent MicroserviceSettings.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[HierarchyRoot]
	[EntityType]
	public class MicroserviceRouteSettings : DORSANEXDomainObject
	{
		[Field]
		public string OutgoingRoute
		{
			get => GetFieldValue<string>(nameof(OutgoingRoute));
			set => SetFieldValue(nameof(OutgoingRoute), value);
		}
		[Field]
		public string IncomingRoute
		{
			get => GetFieldValue<string>(nameof(IncomingRoute));
			set => SetFieldValue(nameof(IncomingRoute), value);
		}
		[Field]
		public MicroserviceHttpMethod HttpMethods
		{
			get => GetFieldValue<MicroserviceHttpMethod>(nameof(HttpMethods));
			set => SetFieldValue(nameof(HttpMethods), value);
		}
		[Field]
		public bool IsSocket
		{
			get => GetFieldValue<bool>(nameof(IsSocket));
			set => SetFieldValue(nameof(IsSocket), value);
		}
		[Field]
		[Association(OnTargetRemove = OnRemoveAction.Clear)]
		public MicroserviceSettings ParentSettings
		{
			get => GetFieldValue<MicroserviceSettings>(nameof(ParentSettings));
			set => SetFieldValue(nameof(ParentSettings), value);
		}

		/// <summary>
		/// Both constructors run the same Initialize and error path; this private one passes a
		/// given session to the base, while the public one below passes none.
		/// </summary>
		private MicroserviceRouteSettings(Session session)
			: base(session)
		{
			try
			{
				Initialize(typeof(MicroserviceRouteSettings));
			}
			catch (Exception exception)
			{
				InitializationError(typeof(MicroserviceRouteSettings), exception);
				throw;
			}
		}

		public MicroserviceRouteSettings()
		{
			try
			{
				Initialize(typeof(MicroserviceRouteSettings));
			}
			catch (Exception exception)
			{
				InitializationError(typeof(MicroserviceRouteSettings), exception);
				throw;
			}
		}

		protected MicroserviceRouteSettings(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
