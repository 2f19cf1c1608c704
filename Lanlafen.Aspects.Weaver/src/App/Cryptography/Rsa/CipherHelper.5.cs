/*
 * Reads machine details through WMI and caches each one in a static field of this partial class,
 * so each query runs only on the first call and later calls return the stored text. Every method
 * follows the same pattern: check a loaded flag, query a class or query text taken by number from
 * StringTables.Strings, filter the returned instances, and store the first value that passes.
 * Exceptions are caught, and the stored value becomes an empty string, except in ReadBiosVersion,
 * which stores a table string instead.
 */
using System;
using System.Collections;
using System.Management;
using System.Runtime.CompilerServices;

namespace App.Cryptography.Rsa
{
  internal sealed partial class CipherHelper
  {
    /// <summary>
    /// The flag is set before the query runs, so a query that throws is not retried and the empty
    /// string stays cached. The first instance that passes every filter wins, and only the text
    /// after its last backslash is kept.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static string ReadDeviceName()
    {
      if(((cachedPrimaryKeyLoaded==false))) 
      {
        cachedPrimaryKeyLoaded= true;
        try
        {
          string result= string.Empty;
          ManagementClass managementClass= new ManagementClass(StringTables.Strings.GetString(4214));
          ManagementObjectCollection instances= managementClass.GetInstances();
          foreach(ManagementObject obj in instances)
          {
            try
            {
              if(result==string.Empty)
              {
                // Instances that lack the property, or whose value is null, are skipped and the
                // next instance is tried.
                if(obj.Properties[StringTables.Strings.GetString(4248)]==null) { continue; }
                if(obj.Properties[StringTables.Strings.GetString(4274)].Value==null) { continue; }
                result= obj.Properties[StringTables.Strings.GetString(4300)].Value.ToString();
                // A value containing the table substring is rejected by blanking it, which leaves
                // the later checks to run on an empty result.
                if(result.Length>0 && result.IndexOf(StringTables.Strings.GetString(4326))>=0) { result= ""; }
                if(obj.Properties[StringTables.Strings.GetString(4344)]!=null && obj.Properties[StringTables.Strings.GetString(4366)].Value!=null)
                {
                  // The comparison is done on an upper-cased copy, so a mixed-case value still
                  // matches the table string.
                  if(obj.Properties[StringTables.Strings.GetString(4388)].Value.ToString().ToUpper().IndexOf(StringTables.Strings.GetString(4410))>=0) { result= ""; }
                }
                if(obj.Properties[StringTables.Strings.GetString(4432)]!=null && obj.Properties[StringTables.Strings.GetString(4462)].Value!=null)
                {
                  if(obj.Properties[StringTables.Strings.GetString(4492)].Value.ToString()==StringTables.Strings.GetString(4522)) { result= ""; }
                  if(obj.Properties[StringTables.Strings.GetString(4532)].Value.ToString()==StringTables.Strings.GetString(4562)) { result= ""; }
                }
                // An accepted value ends the loop; otherwise the result is reset so the next
                // instance starts from an empty string.
                if(result.Length!=0) { break; }
                result= string.Empty;
              }
            }
            catch { }
          }
          if(result==string.Empty) { result= ""; }
          cachedPrimaryKey= result;
          if(result.Length>0)
          {
            // For example, a value "A\B\C" splits into three parts and "C" is cached; a value with
            // no backslash is kept whole.
            string[] parts= result.Split('\\');
            cachedPrimaryKey= parts[parts.Length-1];
          }
        }
        catch
        {
          // Any failure in creating or enumerating the WMI class leaves an empty cached value.
          cachedPrimaryKey= "";
        }
      }
      return (string)cachedPrimaryKey;
    }

    /// <summary>
    /// Same flow as ReadDeviceName, but with two exact-match rejections and no upper-case check,
    /// cached in cachedPrimaryIv.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static string ReadDeviceAlias()
    {
      if(((cachedPrimaryIvLoaded==false))) 
      {
        cachedPrimaryIvLoaded= true;
        try
        {
          string result= string.Empty;
          ManagementClass managementClass= new ManagementClass(StringTables.Strings.GetString(4574));
          ManagementObjectCollection instances= managementClass.GetInstances();
          foreach(ManagementObject obj in instances)
          {
            try
            {
              if(result==string.Empty)
              {
                if(obj.Properties[StringTables.Strings.GetString(4608)]==null) { continue; }
                if(obj.Properties[StringTables.Strings.GetString(4634)].Value==null) { continue; }
                result= obj.Properties[StringTables.Strings.GetString(4660)].Value.ToString();
                if(result.Length>0 && result.IndexOf(StringTables.Strings.GetString(4686))>=0) { result= ""; }
                if(obj.Properties[StringTables.Strings.GetString(4704)]!=null && obj.Properties[StringTables.Strings.GetString(4734)].Value!=null)
                {
                  if(obj.Properties[StringTables.Strings.GetString(4764)].Value.ToString()==StringTables.Strings.GetString(4794)) { result= ""; }
                  if(obj.Properties[StringTables.Strings.GetString(4804)].Value.ToString()==StringTables.Strings.GetString(4834)) { result= ""; }
                }
                if(result.Length!=0) { break; }
                result= string.Empty;
              }
            }
            catch { }
          }
          if(result==string.Empty) { result= ""; }
          cachedPrimaryIv= result;
          if(result.Length>0)
          {
            string[] parts= result.Split('\\');
            cachedPrimaryIv= parts[parts.Length-1];
          }
        }
        catch
        {
          cachedPrimaryIv= "";
        }
      }
      return (string)cachedPrimaryIv;
    }

    /// <summary>
    /// Works in two passes. It first collects the IDs of adapters that pass the filter, then scans
    /// a second result set for configurations whose ID matches. Adapters are tried in the order
    /// they were found, and the first usable value is trimmed, cached and returned.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static string ReadAdapterNames()
    {
      if(((fqn53OorkV==false))) 
      {
        fqn53OorkV= true;
        try
        {
          ArrayList adapterIds= new ArrayList();
          ManagementObjectSearcher searcher= new ManagementObjectSearcher(StringTables.Strings.GetString(4846));
          foreach(ManagementObject adapter in searcher.Get())
          {
            // The property must be present and must differ from both table strings before the
            // adapter's ID is recorded.
            if(adapter[StringTables.Strings.GetString(4908)]!=null && adapter[StringTables.Strings.GetString(4928)]!=null && adapter[StringTables.Strings.GetString(4958)].ToString()!=StringTables.Strings.GetString(4988) && adapter[StringTables.Strings.GetString(4998)].ToString()!=StringTables.Strings.GetString(5028))
            {
              adapterIds.Add(adapter[StringTables.Strings.GetString(5040)].ToString());
            }
          }
          searcher= new ManagementObjectSearcher(StringTables.Strings.GetString(5060));
          // The configuration collection is fetched once and enumerated again for each adapter ID.
          ManagementObjectCollection configurations= searcher.Get();
          foreach(string adapterId in adapterIds)
          {
            foreach(ManagementObject configuration in configurations)
            {
              if(configuration[StringTables.Strings.GetString(5130)]==null) { continue; }
              string id= configuration[StringTables.Strings.GetString(5140)].ToString();
              if(id!=adapterId) { continue; }
              if(configuration[StringTables.Strings.GetString(5150)]==null) { continue; }
              object value= configuration[StringTables.Strings.GetString(5178)];
              // A missing, empty or control-prefixed value abandons this adapter ID and moves on
              // to the next one.
              if(value==null) { break; }
              if(value.ToString()==string.Empty) { break; }
              // Character 31 is the ASCII unit separator, so values starting with that control
              // character are rejected.
              if(value.ToString()[0]==(char)31) { break; }
              cachedSecondaryKey= value.ToString().Trim();
              return (string)cachedSecondaryKey;
            }
          }
        }
        catch
        {
          cachedSecondaryKey= "";
        }
        // On the first call this returns an empty string when nothing matched or a query threw.
        return "";
      }
      return (string)cachedSecondaryKey;
    }

    /// <summary>
    /// Caches whatever GetProviderData returns; if it throws, a fixed table string is cached
    /// instead.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static string ReadBiosVersion()
    {
      if(cachedSecondaryIvLoaded==false)
      {
        cachedSecondaryIvLoaded= true;
        try
        {
          cachedSecondaryIv= GetProviderData();
        }
        catch
        {
          cachedSecondaryIv= StringTables.Strings.GetString(5206);
        }
      }
      return (string)cachedSecondaryIv;
    }

    /// <summary>
    /// Unlike the other methods, the flag is set only after the attempt, but it is set whether or
    /// not the query succeeded.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static string ReadSerialNumber()
    {
      if(((cachedSaltBytesLoaded==false))) 
      {
        try
        {
          string result= string.Empty;
          ManagementClass managementClass= new ManagementClass(StringTables.Strings.GetString(5240));
          ManagementObjectCollection instances= managementClass.GetInstances();
          foreach(ManagementObject obj in instances)
          {
            // Only the first instance whose property converts to a non-empty string is used; an
            // instance whose value is null throws and is skipped by the inner catch.
            if(result==string.Empty)
            {
              try
              {
                result= obj.Properties[StringTables.Strings.GetString(5274)].Value.ToString();
                if(result.Length!=0) { break; }
                result= string.Empty;
              }
              catch { }
            }
          }
          // If the outer query throws, this assignment is skipped and the field keeps its previous
          // value.
          cachedSaltBytes= result;
        }
        catch { }
        cachedSaltBytesLoaded= true;
      }
      // An empty cached value is normalised before it is returned.
      if((string)cachedSaltBytes==string.Empty)
      {
        cachedSaltBytes= "";
      }
      return (string)cachedSaltBytes;
    }
  }
}
