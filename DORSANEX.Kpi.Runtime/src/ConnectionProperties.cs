/*
 * Parses a connection string of the form type;rest into a connection type and a string-to-string
 * property map, then serves lookups with optional defaults. The rest is read first as a JSON
 * object and, if that throws, again as semicolon-separated key=value pairs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DORSANEX.Kpi {
	public class ConnectionProperties {

		private readonly Dictionary<string, string> properties;

		public ConnectionProperties(string connectionString) {
			OriginalConnectionString = connectionString;
			if(string.IsNullOrEmpty(connectionString)) {
				// Properties stay null, so every GetProperty call returns null.
				Invalid = true;
				return;
			}
			try {
				// Splitting at most once keeps semicolons inside the JSON intact:
				// "Sql;{"host":"a"}" gives type "Sql" and host "a", and a string with no semicolon
				// gets empty properties.
				string[] splitted = connectionString.Split(';', 2);
				string jsonProperties = splitted.Length < 2 ? "{}" : splitted[1];
				ConnectionType = splitted[0];
				// Nested JSON values are stored as their JSON text.
				properties = JsonConvert.DeserializeObject<JObject>(jsonProperties).Properties().ToDictionary(p => p.Name, p => p.Value.ToString());
			}
			catch(Exception) {
				// try to parse as not json
				var splitted = connectionString.Split(';');
				// Here "Sql;host=a;port=5" gives host "a" and port "5"; parts without "=" are
				// dropped, and a repeated key makes ToDictionary throw.
				ConnectionType = splitted[0];
				properties = splitted
					.Skip(1)
					.Select(part => part.Split('=', 2))
					.Where(splitted => splitted.Length == 2)
					.ToDictionary(splitted => splitted[0], splitted => splitted[1]);
			}
		}

		public bool Invalid { get; }
		public string ConnectionType { get; }
		public string OriginalConnectionString { get; }

		public bool HasConnectionType(string type) =>
			ConnectionType != null && ConnectionType.Equals(type, StringComparison.OrdinalIgnoreCase);


		public string GetProperty(string key) {
			if(properties == null || !properties.TryGetValue(key, out string value)) {
				return null;
			}
			return value;
		}

		public string GetProperty(string key, string defaultValue) => GetProperty(key) ?? defaultValue;

	}
}
