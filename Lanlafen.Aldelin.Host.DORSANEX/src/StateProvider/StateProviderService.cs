/*
 * Builds view models and default templates for driver state providers. GetStateProvider resolves
 * the channel manager for a server and maps the stored provider into a view model. Script
 * providers get their script text; simple providers get their data items, resolved against the
 * driver's snapshot names. The two default methods use a static, case-insensitive lookup of
 * well-known event descriptors keyed by state name. Known states get field-based defaults; unknown
 * states get generic placeholders.
 */
using System;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.DorsanexClient;
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX.StateProvider
{
	public class StateProviderService : IStateProviderService
	{
		/// <summary>
		/// Keys are compared OrdinalIgnoreCase, so "Running" and "running" find the same
		/// descriptor.
		/// </summary>
		private static readonly IDictionary<string, EventInfoDescriptor> WellKnownDescriptors =
			EventInfoDescriptor.WellKnownEvents.ToDictionary(x => x.StateName).ToFrozenDictionary(StringComparer.OrdinalIgnoreCase);

		private readonly IDorsanexChannelManagerResolver dorsanexChannelManagerResolver;

		public StateProviderViewModel GetStateProvider(string serverName, Guid driverIdentifier, Guid driverStateIdentifier)
		{
			var manager = dorsanexChannelManagerResolver.GetChannelManager(serverName);
			var driverStateConfiguration = manager.GetDriverState(driverIdentifier, driverStateIdentifier);
			var provider = driverStateConfiguration.Provider;
			var result = new StateProviderViewModel {
				Name = driverStateConfiguration.Name,
				ProviderType = provider.Type.ToString(),
				DriverStateIdentifier = driverStateIdentifier,
				Type = provider.Type
			};

			// Provider kinds other than these two return only the common fields.
			if(provider is ScriptStateProviderInfo scriptProvider) {
				result.ScriptText = scriptProvider.ScriptText;
			}
			else if(provider is SimpleStateProviderInfo simpleProvider) {
				var driverDescription = manager.GetDriverDescription(driverIdentifier);
				// Snapshot identifiers must be unique here; a data item whose identifier is
				// missing from this map throws when the sequence below is enumerated.
				var allSnapshots = manager.GetDriverSnapshotConfigurations(driverIdentifier).ToDictionary(sn => sn.Identifier, sn => sn.Name);

				// The Select is deferred, so items are built each time DataItems is enumerated.
				result.DataItems = simpleProvider.DataItems.Select(di => new NameSnapshotItemPairInfoViewModel {
					Name = di.Name,
					DriverName = driverDescription.Name,
					SnapshotName = allSnapshots[di.SnapshotItem.SnapshotIdentifier],
					SnapshotIdentifier = di.SnapshotItem.SnapshotIdentifier,
					DescriptorName = di.SnapshotItem.DescriptorName,
					OperationType = di.SnapshotItem.OperationType,
					OperationValue = di.SnapshotItem.OperationValue
				});
			}

			return result;
		}

		public IEnumerable<NameSnapshotItemPairInfoViewModel> GetSimpleStateProviderDefault(string stateName)
		{
			if(WellKnownDescriptors.TryGetValue(stateName, out var descriptor)) {
				return descriptor.Fields.Select(field => new NameSnapshotItemPairInfoViewModel {
					Name = field.StateFieldName
				});
			}

			// An unknown state still yields one row with an empty name.
			return new[] { new NameSnapshotItemPairInfoViewModel { Name = string.Empty } };
		}

		public string GetScriptStateProviderDefault(string stateName)
		{
			if(WellKnownDescriptors.TryGetValue(stateName, out var descriptor)) {
				// The $$ prefix makes single braces literal C# text; only double braces
				// interpolate. Example: a field named "Temperature" of type double yields a local
				// named temperature read with GetData<double>("Temperature").
				return $$"""
						using System;
						using System.Collections.Generic;
						using System.Globalization;
						using System.Linq;
						using Lanlafen.DORSANEX.Contracts;

						namespace Lanlafen.DORSANEX.DriverManager;

						public class {{descriptor.Name}}ScriptStateProvider : IStateProvider
						{
						    public StateData Calculate(StateProviderContext context)
						    {
						{{string.Join(Environment.NewLine, descriptor.Fields.Select(field => $"        var {GetNameWithFirstLetterInLowercase(field.Name)} = context.GetSnapshot(\"snapshot\").GetData<{field.Type}>(\"{field.Name}\");"))}}

						        return context.CreateResult([
						{{string.Join("," + Environment.NewLine, descriptor.Fields.Select(field => $"            (Name: \"{field.StateFieldName}\", Value: {GetNameWithFirstLetterInLowercase(field.Name)})"))}}
						        ]);
						    }
						}
						""";
			}

			// Generic template returned for any state name without a descriptor.
			return """
				using System;
				using System.Collections.Generic;
				using System.Globalization;
				using System.Linq;
				using Lanlafen.DORSANEX.Contracts;

				namespace Lanlafen.DORSANEX.DriverManager;

				public class NewScriptStateProvider : IStateProvider
				{
				    public StateData Calculate(StateProviderContext context)
				    {
				        // var snapshotData = context.GetSnapshot("snapshot").GetData<double>("field");

				        return context.CreateResult(
				            (Name: "StateField1", Value: 1.0),
				            (Name: "StateField2", Value: "State value")
				        );
				    }
				}
				""";
		}

		/// <summary>
		/// Example: "SpindleSpeed" becomes "spindleSpeed"; null or empty input is returned as is.
		/// </summary>
		internal static string GetNameWithFirstLetterInLowercase(string value)
		{
			if(string.IsNullOrEmpty(value)) {
				return value;
			}

			return char.ToLowerInvariant(value[0]) + value.Substring(1);
		}

		public StateProviderService(IDorsanexChannelManagerResolver dorsanexChannelManagerResolver)
		{
			this.dorsanexChannelManagerResolver = dorsanexChannelManagerResolver;
		}
	}
}
