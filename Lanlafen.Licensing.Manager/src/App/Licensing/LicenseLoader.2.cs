using System;
using System.IO;
using System.Management;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
namespace App.Licensing
{
	internal sealed partial class LicenseLoader
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] CollectHardwareBytes()
		{
			LicenseLoader.HardwareReport report = new LicenseLoader.HardwareReport();
			ManagementClass managementClass = new ManagementClass(ResourceStrings.StringTable.GetString(6330));
			ManagementObjectCollection instances = (ManagementObjectCollection)managementClass.GetInstances();
			using (ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator = (ManagementObjectCollection.ManagementObjectEnumerator)instances.GetEnumerator())
			{
				while (managementObjectEnumerator.MoveNext())
				{
					ManagementObject item = (ManagementObject)managementObjectEnumerator.Current;
					LicenseLoader.LicenseRecord record = new LicenseLoader.LicenseRecord(ResourceStrings.StringTable.GetString(6354));
					if (item[ResourceStrings.StringTable.GetString(6366)] != null)
					{
						AddRecordField(record, ResourceStrings.StringTable.GetString(6394), (item[ResourceStrings.StringTable.GetString(6422)] == null) ? "" : item[ResourceStrings.StringTable.GetString(6422)].ToString(), "");
					}
					else
					{
						AddRecordField(record, ResourceStrings.StringTable.GetString(6450), "", "");
					}
					if (item[ResourceStrings.StringTable.GetString(6478)] != null)
					{
						AddRecordField(record, ResourceStrings.StringTable.GetString(6496), (item[ResourceStrings.StringTable.GetString(6514)] == null) ? "" : item[ResourceStrings.StringTable.GetString(6514)].ToString(), "");
					}
					else
					{
						AddRecordField(record, ResourceStrings.StringTable.GetString(6532), "", "");
					}
					if (item[ResourceStrings.StringTable.GetString(6550)] != null)
					{
						AddRecordField(record, ResourceStrings.StringTable.GetString(6588), (item[ResourceStrings.StringTable.GetString(6626)] == null) ? "" : item[ResourceStrings.StringTable.GetString(6626)].ToString(), "");
					}
					else
					{
						AddRecordField(record, ResourceStrings.StringTable.GetString(6664), "", "");
					}
					VisitKeyValue(GetSerializedObject(report), record);
					break;
				}
			}
			managementClass = new ManagementClass(ResourceStrings.StringTable.GetString(6702));
			instances = (ManagementObjectCollection)managementClass.GetInstances();
			using (ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator2 = (ManagementObjectCollection.ManagementObjectEnumerator)instances.GetEnumerator())
			{
				while (managementObjectEnumerator2.MoveNext())
				{
					ManagementObject item = (ManagementObject)managementObjectEnumerator2.Current;
					LicenseLoader.LicenseRecord record = new LicenseLoader.LicenseRecord(ResourceStrings.StringTable.GetString(6736));
					if (item[ResourceStrings.StringTable.GetString(6750)] != null)
					{
						AddRecordField(record, ResourceStrings.StringTable.GetString(6778), (item[ResourceStrings.StringTable.GetString(6806)] == null) ? "" : item[ResourceStrings.StringTable.GetString(6806)].ToString(), "");
					}
					else
					{
						AddRecordField(record, ResourceStrings.StringTable.GetString(6834), "", "");
					}
					VisitKeyValue(GetSerializedObject(report), record);
					break;
				}
			}
			managementClass = new ManagementClass(ResourceStrings.StringTable.GetString(6862));
			instances = (ManagementObjectCollection)managementClass.GetInstances();
			using (ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator3 = (ManagementObjectCollection.ManagementObjectEnumerator)instances.GetEnumerator())
			{
				while (managementObjectEnumerator3.MoveNext())
				{
					ManagementObject item = (ManagementObject)managementObjectEnumerator3.Current;
					LicenseLoader.LicenseRecord record = new LicenseLoader.LicenseRecord(ResourceStrings.StringTable.GetString(6896));
					if (item[ResourceStrings.StringTable.GetString(6918)] != null)
					{
						AddRecordField(record, ResourceStrings.StringTable.GetString(6946), (item[ResourceStrings.StringTable.GetString(6974)] == null) ? "" : item[ResourceStrings.StringTable.GetString(6974)].ToString(), "");
					}
					else
					{
						AddRecordField(record, ResourceStrings.StringTable.GetString(7002), "", "");
					}
					if (item[ResourceStrings.StringTable.GetString(7030)] != null)
					{
						AddRecordField(record, ResourceStrings.StringTable.GetString(7042), (item[ResourceStrings.StringTable.GetString(7054)] == null) ? "" : item[ResourceStrings.StringTable.GetString(7054)].ToString(), "");
					}
					else
					{
						AddRecordField(record, ResourceStrings.StringTable.GetString(7066), "", "");
					}
					if (item[ResourceStrings.StringTable.GetString(7078)] != null)
					{
						AddRecordField(record, ResourceStrings.StringTable.GetString(7104), (item[ResourceStrings.StringTable.GetString(7130)] == null) ? "" : item[ResourceStrings.StringTable.GetString(7130)].ToString(), "");
					}
					else
					{
						AddRecordField(record, ResourceStrings.StringTable.GetString(7156), "", "");
					}
					VisitKeyValue(GetSerializedObject(report), record);
					break;
				}
			}
			MemoryStream stream = new MemoryStream();
			StreamWriter writer = new StreamWriter(stream);
			WriteSerialized(report, writer);
			return stream.ToArray();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string ComputeHashString(object text)
		{
			byte[] data = (byte[])EncodingGetBytes(GetUnicodeEncoding(), text);
			HashAlgorithm hashAlgorithm = (HashAlgorithm)CreateSha256();
			byte[] hash = (byte[])ComputeHashBytes(hashAlgorithm, data);
			return (string)ConvertToString(hash);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static byte[] ComputeReversedHashBytes(object text)
		{
			byte[] bytes = (byte[])EncodingGetBytes(GetUnicodeEncoding(), text);
			ReverseArray(bytes);
			HashAlgorithm hashAlgorithm = (HashAlgorithm)CreateSha256();
			return (byte[])ComputeHashBytes(hashAlgorithm, bytes);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string ComputeHashText(object text)
		{
			byte[] data = (byte[])EncodingGetBytes(GetUnicodeEncoding(), text);
			HashAlgorithm hashAlgorithm = (HashAlgorithm)CreateSha256();
			byte[] hash = (byte[])ComputeHashBytes(hashAlgorithm, data);
			return Convert.ToBase64String(hash);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static byte[] ComputeHashBytes(object text)
		{
			byte[] data = (byte[])EncodingGetBytes(GetUnicodeEncoding(), text);
			HashAlgorithm hashAlgorithm = (HashAlgorithm)CreateSha256();
			return (byte[])ComputeHashBytes(hashAlgorithm, data);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SaveReportToFile(object path)
		{
			LicenseLoader.HardwareReport report = (LicenseLoader.HardwareReport)GetStoredValue();
			byte[] data = (byte[])ResolveProvider(report);
			FileStream fileStream = new FileStream((string)path, FileMode.Create, FileAccess.ReadWrite);
			fileStream.Write(data, 0, data.Length);
			fileStream.Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string BuildDetailText(bool system, bool local, bool remote, bool cached)
		{
			string text = "";
			if (system)
			{
				text = (string)GetSystemValue();
			}
			if (local)
			{
				if (text.Length > 0)
				{
					text += ResourceStrings.StringTable.GetString(7200);
				}
				text += GetLocalValue();
			}
			if (remote)
			{
				if (text.Length > 0)
				{
					text += ResourceStrings.StringTable.GetString(7206);
				}
				text += GetRemoteValue();
			}
			if (cached)
			{
				if (text.Length > 0)
				{
					text += ResourceStrings.StringTable.GetString(7212);
				}
				text += GetCachedValue();
			}
			return text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string BuildStatusText(bool session, bool local, bool remote, bool cached)
		{
			string text = "";
			if (session)
			{
				text = (string)GetSessionValue();
			}
			if (local)
			{
				if (text.Length > 0)
				{
					text += ResourceStrings.StringTable.GetString(7182);
				}
				text += GetLocalValue();
			}
			if (remote)
			{
				if (text.Length > 0)
				{
					text += ResourceStrings.StringTable.GetString(7188);
				}
				text += GetRemoteValue();
			}
			if (cached)
			{
				if (text.Length > 0)
				{
					text += ResourceStrings.StringTable.GetString(7194);
				}
				text += GetCachedValue();
			}
			return text;
		}
	}
}
