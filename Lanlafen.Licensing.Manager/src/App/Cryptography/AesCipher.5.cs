/*
 * Reads values from WMI classes and caches them in static pairs of CachedLoadedN flags and
 * CachedValueN slots, so that most methods query WMI once per process. Class and property names
 * all come from IntegrityGuard.DecodeStringTable. Each WMI reader walks the instances of its class
 * and takes the first non-empty value, and any exception gives an empty string.
 * BuildCompositeValue and BuildIdentifierList join other cached readers' results with table
 * strings. The ReadWmi...Value methods without a cache re-query WMI on every call.
 */
using System.Runtime.CompilerServices;
using System.Management;
using Native.Interop;

namespace App.Cryptography
{
    internal sealed partial class AesCipher
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ReadFirstWmiProperty()
		{
			string text;
			// The flag is set even after a failed query, so an empty result stays cached and WMI
			// is not asked again.
			if (!AesCipher.CachedLoaded6)
			{
				text = string.Empty;
				try
				{
					if (text == string.Empty)
					{
						ManagementClass managementClass = new ManagementClass((string)IntegrityGuard.DecodeStringTable(7230));
						ManagementObjectCollection instances = (ManagementObjectCollection)managementClass.GetInstances();
						// Each instance is tried in turn; one whose property read throws is
						// skipped by the inner catch rather than ending the search.
						foreach (ManagementObject managementObject in instances)
						{
							if (text != string.Empty)
							{
								break;
							}
							try
							{
								string text2 = managementObject.Properties[(string)IntegrityGuard.DecodeStringTable(7272)].Value.ToString();
								text = text2;
								if (text.Length > 0)
								{
									break;
								}
								// A zero-length value is reset so that the next instance is still
								// examined.
								text = string.Empty;
							}
							catch
							{
							}
						}
					}
				}
				catch
				{
				}
				// This also runs after the outer catch, so a failure before any value is found
				// caches an empty string.
				AesCipher.CachedValue6 = text;
				AesCipher.CachedLoaded6 = true;
			}
			if ((string)CachedValue6 == string.Empty)
			{
				CachedValue6 = "";
			}
			return (string)CachedValue6;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadWmiPropertyAndTrim()
		{
			// Here the value is stored only on success, but the flag is set either way, so a
			// failure leaves CachedValue7 as it was and stops further attempts.
			if (!AesCipher.CachedLoaded7)
			{
				try
				{
					string text = string.Empty;
					ManagementClass managementClass = new ManagementClass((string)IntegrityGuard.DecodeStringTable(7300));
					ManagementObjectCollection instances = (ManagementObjectCollection)managementClass.GetInstances();
					foreach (ManagementObject managementObject in instances)
					{
						if (text != string.Empty)
						{
							break;
						}
						try
						{
							// An instance qualifies only if the first property is non-null, the
							// second is boolean true and the third is non-null; the value then
							// comes from a fourth name.
							if (managementObject[(string)IntegrityGuard.DecodeStringTable(7370)] != null && (bool)managementObject[(string)IntegrityGuard.DecodeStringTable(7392)] && managementObject[(string)IntegrityGuard.DecodeStringTable(7414)] != null)
							{
								text = managementObject[(string)IntegrityGuard.DecodeStringTable(7438)].ToString();
								// Removes every occurrence of a table string; if that leaves
								// nothing, the loop moves on to the next instance.
								text = (string)ReplaceText(text, (string)IntegrityGuard.DecodeStringTable(7462), "");
							}
						}
						catch
						{
						}
					}
					CachedValue7 = text;
				}
				catch
				{
				}
				AesCipher.CachedLoaded7 = true;
			}
			if ((string)CachedValue7 == string.Empty)
			{
				CachedValue7 = "";
			}
			return (string)CachedValue7;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadWmiPropertyWithReplace()
		{
			if (!CachedLoaded8)
			{
				try
				{
					// WMI is only queried when GetCachedValue yields an empty string; otherwise
					// that result is cached as is.
					string text = (string)GetCachedValue();
					if (text.Length == 0)
					{
						text = string.Empty;
						ManagementClass managementClass = new ManagementClass((string)IntegrityGuard.DecodeStringTable(7468));
						ManagementObjectCollection instances = (ManagementObjectCollection)managementClass.GetInstances();
						foreach (ManagementObject managementObject in instances)
						{
							if (text != string.Empty)
							{
								break;
							}
							try
							{
								if (managementObject[(string)IntegrityGuard.DecodeStringTable(7538)] != null && (bool)managementObject[(string)IntegrityGuard.DecodeStringTable(7560)] && managementObject[(string)IntegrityGuard.DecodeStringTable(7582)] != null)
								{
									// Empty property values are passed over, so only a non-empty
									// one is upper-cased and stripped.
									if (managementObject[(string)IntegrityGuard.DecodeStringTable(7606)].ToString().Length > 0)
									{
										text = (string)ToUpperText(managementObject[(string)IntegrityGuard.DecodeStringTable(7630)].ToString());
										text = (string)ReplaceText(text, (string)IntegrityGuard.DecodeStringTable(7654), "");
									}
								}
							}
							catch
							{
							}
						}
					}
					CachedValue8 = text;
				}
				catch
				{
				}
				CachedLoaded8 = true;
			}
			if ((string)CachedValue8 == string.Empty)
			{
				CachedValue8 = "";
			}
			return (string)CachedValue8;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string BuildCompositeValue()
		{
			if (!AesCipher.CachedLoaded9)
			{
				try
				{
					// For example, stored "A", table string "-" and alternate "B" would give
					// "A-B"; an exception from either getter leaves CachedValue9 unassigned while
					// the flag is still set.
					CachedValue9 = ConcatThreeStrings(GetStoredValue(), (string)IntegrityGuard.DecodeStringTable(7660), GetAlternateValue());
				}
				catch
				{
				}
				AesCipher.CachedLoaded9 = true;
			}
			if ((string)CachedValue9 == string.Empty)
			{
				CachedValue9 = "";
			}
			return (string)CachedValue9;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string BuildIdentifierList()
		{
			if (!AesCipher.CachedLoaded10)
			{
				try
				{
					// Five parts: the stored, alternate and fallback values, with a table string
					// between each neighbouring pair.
					string[] array = new string[5];
					array[0] = (string)GetStoredValue();
					array[1] = (string)IntegrityGuard.DecodeStringTable(7666);
					array[2] = (string)GetAlternateValue();
					array[3] = (string)IntegrityGuard.DecodeStringTable(7672);
					array[4] = (string)GetFallbackValue();
					CachedValue10 = string.Concat(array);
				}
				catch
				{
				}
				AesCipher.CachedLoaded10 = true;
			}
			if ((string)CachedValue10 == string.Empty)
			{
				CachedValue10 = "";
			}
			return (string)CachedValue10;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadLazyValueOne()
		{
			// There is no try here, so if GetExtraValue throws, the flag stays false and the next
			// call tries again.
			if (!AesCipher.CachedLoaded11)
			{
				CachedValue11 = GetExtraValue();
				AesCipher.CachedLoaded11 = true;
			}
			return (string)CachedValue11;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadWmiDeviceValue()
		{
			string result;
			try
			{
				string text = string.Empty;
				// Nothing is cached, so every call runs a fresh WMI query.
				ManagementClass managementClass = new ManagementClass((string)IntegrityGuard.DecodeStringTable(7678));
				ManagementObjectCollection instances = (ManagementObjectCollection)managementClass.GetInstances();
				foreach (ManagementObject managementObject in instances)
				{
					try
					{
						// The text == string.Empty test keeps the first non-empty value; once one
						// is found, the loop breaks.
						if (managementObject.Properties[(string)IntegrityGuard.DecodeStringTable(7712)] != null && managementObject.Properties[(string)IntegrityGuard.DecodeStringTable(7730)].Value != null && text == string.Empty)
						{
							text = managementObject.Properties[(string)IntegrityGuard.DecodeStringTable(7748)].Value.ToString();
							if (text.Length > 0)
							{
								break;
							}
							text = string.Empty;
						}
					}
					catch
					{
					}
				}
				if (text == string.Empty)
				{
					text = "";
				}
				result = text;
			}
			catch
			{
				// Any failure in creating the class or enumerating its instances returns an empty
				// string instead of throwing.
				result = "";
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadLazyValueTwo()
		{
			if (!AesCipher.CachedLoaded12)
			{
				// Like ReadLazyValueOne, an exception from GetFinalValue propagates and leaves the
				// flag unset for a retry.
				CachedValue12 = GetFinalValue();
				AesCipher.CachedLoaded12 = true;
			}
			return (string)CachedValue12;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadWmiValueWithCheck()
		{
			string result;
			try
			{
				string text = string.Empty;
				ManagementClass managementClass = new ManagementClass((string)IntegrityGuard.DecodeStringTable(7766));
				ManagementObjectCollection instances = (ManagementObjectCollection)managementClass.GetInstances();
				foreach (ManagementObject managementObject in instances)
				{
					try
					{
						// Same first-non-empty search as ReadWmiDeviceValue, with the emptiness
						// check made before the property lookups.
						if (text == string.Empty)
						{
							if (managementObject.Properties[(string)IntegrityGuard.DecodeStringTable(7800)] != null && managementObject.Properties[(string)IntegrityGuard.DecodeStringTable(7828)].Value != null)
							{
								text = managementObject.Properties[(string)IntegrityGuard.DecodeStringTable(7856)].Value.ToString();
								if (text.Length > 0)
								{
									break;
								}
								text = string.Empty;
							}
						}
					}
					catch
					{
					}
				}
				if (text == string.Empty)
				{
					text = "";
				}
				result = text;
			}
			catch
			{
				result = "";
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadLazyValueThree()
		{
			if (!AesCipher.CachedLoaded13)
			{
				// An exception from GetLastValue propagates without setting the flag, so the value
				// is fetched again on the next call.
				CachedValue13 = GetLastValue();
				AesCipher.CachedLoaded13 = true;
			}
			return (string)CachedValue13;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadWmiValueFallback()
		{
			string result;
			try
			{
				string text = string.Empty;
				// Uncached like the other two plain readers; its class and property names come
				// from their own table entries.
				ManagementClass managementClass = new ManagementClass((string)IntegrityGuard.DecodeStringTable(7884));
				ManagementObjectCollection instances = (ManagementObjectCollection)managementClass.GetInstances();
				foreach (ManagementObject managementObject in instances)
				{
					try
					{
						if (text == string.Empty)
						{
							if (managementObject.Properties[(string)IntegrityGuard.DecodeStringTable(7918)] != null && managementObject.Properties[(string)IntegrityGuard.DecodeStringTable(7946)].Value != null)
							{
								text = managementObject.Properties[(string)IntegrityGuard.DecodeStringTable(7974)].Value.ToString();
								if (text.Length > 0)
								{
									break;
								}
								text = string.Empty;
							}
						}
					}
					catch
					{
					}
				}
				if (text == string.Empty)
				{
					text = "";
				}
				result = text;
			}
			catch
			{
				// Errors outside the per-instance catch collapse to an empty string.
				result = "";
			}
			return result;
		}
    }
}
