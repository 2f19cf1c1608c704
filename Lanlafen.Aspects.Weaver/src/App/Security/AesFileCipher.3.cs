/*
 * Reads machine identifiers through WMI (System.Management) and caches each result in a private
 * static field paired with a ready flag, so each query runs at most once per process. Enclosure
 * serial numbers and asset tags, a processor UniqueID matched against disk serials, a value taken
 * from GetSharedValue, and the first network adapter MAC address each have their own getter. Each
 * getter turns a failed query into an empty string.
 */
using System;
using System.Collections;
using System.Management;
using System.Runtime.CompilerServices;
namespace App.Security
{
internal sealed partial class AesFileCipher
{
private static object LazyValue01;

private static bool LazyValue01Ready;

[MethodImpl(MethodImplOptions.NoInlining)]private static string GetFirstDeviceName()
{
if (!LazyValue01Ready)
{
// The flag is set before the query runs, so a query that throws is not retried; later calls return
// the cached empty string.
LazyValue01Ready=true;
try
{
string e = string.Empty;
ManagementClass o = new ManagementClass("Win32_SystemEnclosure");
ManagementObjectCollection r = (ManagementObjectCollection) o.GetInstances();
foreach(ManagementObject t in r) {
try
{
if (e == string.Empty)
{
// Enclosures without a SerialNumber are skipped. The checks below clear e when a serial or asset
// tag holds placeholder text.
if (t.Properties["SerialNumber"] == null || t["SerialNumber"] == null)
{
 continue ; }
e = t["SerialNumber"].ToString();
if (e.Length > 0 && e.IndexOf("Base Board Serial Number") >= 0)
{
 e = "" ; }
if (t.Properties["Manufacturer"] != null && t["Manufacturer"] != null && t["Manufacturer"].ToString().ToUpper().IndexOf("To Be Filled By O.E.M") >= 0)
{
 e = "" ; }
if (t.Properties["SMBIOSAssetTag"] != null && t["SMBIOSAssetTag"] != null)
{
if (t["SMBIOSAssetTag"].ToString() == "No Asset Tag")
{
 e = "" ; }
if (t["SerialNumber"].ToString() == "Serial Number")
{
 e = "" ; }
}
if (e.Length != 0)
{
 break ; }
// Clearing e here lets the next enclosure be tried; a usable value breaks out of the loop instead.
e = string.Empty;
}
}
catch {
}
}
if (e == string.Empty)
{
e = "";
}
LazyValue01=e;
if (((string) LazyValue01).Length>0)
{
// Keeps only the text after the last backslash, so "AB\CD" becomes "CD". A value without a
// backslash is kept whole.
string[] x = (string[]) ((string) LazyValue01).Split('\\');
LazyValue01=x[x.Length-1];
}
}
catch
{
LazyValue01="";
}
}
return (string) LazyValue01;
}

private static object LazyValue02;

private static bool LazyValue02Ready;

[MethodImpl(MethodImplOptions.NoInlining)]private static string GetDeviceIdFromClass()
{
if (!LazyValue02Ready)
{
LazyValue02Ready=true;
try
{
string e = string.Empty;
ManagementClass o = new ManagementClass("Win32_SystemEnclosure");
ManagementObjectCollection r = (ManagementObjectCollection) o.GetInstances();
foreach(ManagementObject t in r) {
try
{
if (e == string.Empty)
{
// Reads SMBIOSAssetTag instead of SerialNumber. An asset tag that contains "No Asset Tag" is
// treated as empty.
if (t.Properties["SMBIOSAssetTag"] == null || t["SMBIOSAssetTag"] == null)
{
 continue ; }
e = t["SMBIOSAssetTag"].ToString();
if (e.Length > 0 && e.IndexOf("No Asset Tag") >= 0)
{
 e = "" ; }
if (t.Properties["Name"] != null && t["Name"] != null)
{
if (t["SMBIOSAssetTag"].ToString()=="No Asset Tag")
{
 e = "" ; }
if (t["Version"].ToString()=="No Asset Tag")
{
 e = "" ; }
}
if (e.Length != 0)
{
 break ; }
e = string.Empty;
}
}
catch {
}
}
if (e == string.Empty)
{
e = "";
}
LazyValue02=e;
if (((string) LazyValue02).Length>0)
{
string[] x = (string[]) ((string) LazyValue02).Split('\\');
LazyValue02=x[x.Length-1];
}
}
catch
{
LazyValue02="";
}
}
return (string) LazyValue02;
}

private static object LazyValue03;

private static bool LazyValue03Ready;

[MethodImpl(MethodImplOptions.NoInlining)]private static string GetAdapterAddresses()
	{
	if (LazyValue03Ready)
	{
	return (string) LazyValue03;
	}
	LazyValue03Ready=true;
	try
	{
	ArrayList e = new ArrayList();
	// Collects every disk serial number except the two literal interface strings.
	ManagementObjectSearcher o = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
	foreach(ManagementObject r in o.Get()) {
if (r["SerialNumber"] != null)
{
if (r["SerialNumber"].ToString() != "SATA 1.0" && r["SerialNumber"].ToString() != "SATA2.5")
{
e.Add(r["SerialNumber"].ToString());
}
}
}
o = new ManagementObjectSearcher("select * from Win32_Processor");
ManagementObjectCollection t = (ManagementObjectCollection) o.Get();
// For each collected serial, searches for a processor whose ProcessorId equals it and returns that
// processor's trimmed UniqueID. An empty UniqueID, or one that starts with char 31, breaks the
// inner loop, so the next serial is tried.
foreach(string ak in e) {
foreach(ManagementObject al in t) {
if (al["ProcessorId"] == null)
{
 continue ; }
string am = al["ProcessorId"].ToString();
if (am != ak)
{
 continue ; }
if (al["UniqueID"] == null)
{
 continue ; }
object an;
an=al["UniqueID"];
if (an == null || an.ToString() == string.Empty || an.ToString()[0] == (char) 31)
{
 break ; }
LazyValue03=an.ToString().Trim();
string ao = (string) LazyValue03;
return ao;
}
}
}
catch
{
LazyValue03="";
}
// Reached when no processor matched or a query threw; the empty result is cached.
LazyValue03="";
return "";
}

private static object LazyValue04;

private static bool LazyValue04Ready;

[MethodImpl(MethodImplOptions.NoInlining)]private static string GetSystemUuid()
{
if (!LazyValue04Ready)
{
LazyValue04Ready=true;
try
{
// Whatever GetSharedValue returns is cached as is; if it throws, an empty string is cached
// instead.
LazyValue04=GetSharedValue();
}
catch
{
LazyValue04="";
}
}
return (string) LazyValue04;
}

private static object LazyValue05;

private static bool LazyValue05Ready;

[MethodImpl(MethodImplOptions.NoInlining)]private static string GetClassValue()
	{
	if (!LazyValue05Ready)
	{
	try
	{
	string e = string.Empty;
	ManagementClass o = new ManagementClass("Win32_NetworkAdapterConfiguration");
	ManagementObjectCollection r = (ManagementObjectCollection) o.GetInstances();
	foreach(ManagementObject t in r) {
	if (e == string.Empty)
	{
	try
	{
	// An adapter with a null MacAddress throws on ToString, the inner catch swallows it, and the
	// loop moves on to the next adapter.
	e=t["MacAddress"].ToString();
	if (((string) e).Length!=0)
	{
 break ; }
	e = string.Empty;
	}
	catch {
	}
	}
	}
	LazyValue05=e;
	}
	catch
	{
	}
	// Unlike the other getters, the flag is set only after the attempt, but the catch above still
	// lets execution reach this line.
	LazyValue05Ready=true;
	}
	if ((string) LazyValue05 == string.Empty)
	{
	LazyValue05="";
	}
	return (string) LazyValue05;
	}
}
}
