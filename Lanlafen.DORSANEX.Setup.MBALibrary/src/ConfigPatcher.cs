/*
 * Rewrites a dictionary of saved setup variables in place before they are used. For SQL Server
 * providers it enables MARS on the host connection string and appends a TrustServerCertificate
 * setting to each listed connection string. For each listed service, it derives a missing
 * IsLocalSystem flag from the stored account name. Each step skips keys that are absent, and every
 * write goes through PatchValue, which logs failures instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Lanlafen.DORSANEX.Setup.MBALibrary;

public class ConfigPatcher
{
	private readonly IEngineLogger logger;

	public void Patch(Dictionary<string, string> variables)
	{
		PatchHostConnectionString(variables);
		// These calls run after the MARS patch, so the host string they inspect already carries
		// that change.
		PatchTrustServerCertificate(variables, "HostConnectionString", "HostDatabaseProvider", "HostDatabaseTrustServerCertificate");
		PatchTrustServerCertificate(variables, "UserActionsLogConnectionString", "UserActionsLogDatabaseProvider", "AuditDatabaseTrustServerCertificate");
		PatchTrustServerCertificate(variables, "AuditConnectionString", "AuditDatabaseProvider", "AuditDatabaseTrustServerCertificate");
		PatchTrustServerCertificate(variables, "KpiConnectionString", "KpiDatabaseProvider", "KpiDatabaseTrustServerCertificate");
		PatchTrustServerCertificate(variables, "MessengerConnectionString", "MessengerDatabaseProvider", "MessengerDatabaseTrustServerCertificate");
		PatchTrustServerCertificate(variables, "ToolManagementConnectionString", "ToolManagementDatabaseProvider", "ToolManagementDatabaseTrustServerCertificate");

		// Two services store the account under a key of another form, which is why named arguments
		// choose the parameter.
		PatchIsLocalSystem(variables, "HostIsLocalSystem", "HostUserNameFull");
		PatchIsLocalSystem(variables, "ServerIsLocalSystem", userNameKey: "ServerUserName");
		PatchIsLocalSystem(variables, "VncIsLocalSystem", "VncUserNameFull");
		PatchIsLocalSystem(variables, "AuditIsLocalSystem", userNameFullKey: "AuditUserNameFull");
		PatchIsLocalSystem(variables, "KpiIsLocalSystem", userNameFullKey: "KpiUserNameFull");
		PatchIsLocalSystem(variables, "MessengerIsLocalSystem", userNameFullKey: "MessengerUserNameFull");
		PatchIsLocalSystem(variables, "ToolManagementIsLocalSystem", userNameFullKey: "ToolManagementUserNameFull");
	}

	private void PatchHostConnectionString(Dictionary<string, string> variables)
	{
		string hostConnectionString;

		if (!variables.TryGetValue("HostConnectionString", out hostConnectionString))
		{
			return;
		}

		// Only SQL Server strings are rebuilt; other providers keep the text exactly as saved.
		if (variables["HostDatabaseProvider"] != "sqlserver")
		{
			return;
		}

		// Rebuilding through the builder normalises the whole string, not only the added setting.
		var connectionStringBuilder = new SqlConnectionStringBuilder(hostConnectionString) {MultipleActiveResultSets = true};
		PatchValue(variables, "HostConnectionString", connectionStringBuilder.ConnectionString);
	}

	private void PatchTrustServerCertificate(Dictionary<string, string> variables, string connectionStringKey, string databaseProviderKey, string trustServerCertificateKey)
	{
		string connectionString;

		if (!variables.TryGetValue(connectionStringKey, out connectionString))
		{
			return;
		}
		var databaseProvider = variables[databaseProviderKey];
		if (!variables.TryGetValue(trustServerCertificateKey, out  string trustSertificate))
		{
			// A missing trust setting defaults to "True".
			trustSertificate = "True";
		}

		// A string that already mentions TrustServerCertificate in any letter case is left
		// unchanged, so running Patch twice does not append the setting twice.
		if (databaseProvider != "sqlserver" || string.IsNullOrWhiteSpace(connectionString) || connectionString.IndexOf("TrustServerCertificate", StringComparison.OrdinalIgnoreCase) >= 0)
		{
			return;
		}

		// Example: "Server=a;Database=b" with trust "True" becomes
		// "Server=a;Database=b;TrustServerCertificate=True;".
		PatchValue(variables, connectionStringKey, connectionString + ";TrustServerCertificate=" + trustSertificate + ";");
	}

	private void PatchIsLocalSystem(Dictionary<string, string> variables, string isLocalSystemKey, string userNameFullKey = "", string userNameKey = "")
	{
		// An explicit value already present is never overridden.
		if (variables.ContainsKey(isLocalSystemKey))
		{
			return;
		}
		string userName;
		// The full user name is checked first, case-insensitively; the short-name key is consulted
		// only when the full one is absent.
		if (variables.TryGetValue(userNameFullKey, out userName))
		{
			PatchValue(variables, isLocalSystemKey, userName.Equals(SecurityService.SystemUserNameFull, StringComparison.InvariantCultureIgnoreCase) ? "1" : "0");
			return;
		}
		if (variables.TryGetValue(userNameKey, out userName))
		{
			// This comparison is case-sensitive, unlike the full-name check above.
			PatchValue(variables, isLocalSystemKey, userName.Equals(@".\LocalSystem") ? "1" : "0");
		}
	}

	private void PatchValue(Dictionary<string, string> variables, string key, string value)
	{
		try
		{
			variables[key] = value;
		}
		catch (Exception ex)
		{
			logger.Log(LogLevel.Error, string.Format("Error patching variable {0}: {1}", key, ex));
		}
	}

	public ConfigPatcher(IEngineLogger logger)
	{
		this.logger = logger;
	}
}
