/*
 * Converts objects to and from DataContractSerializer XML bytes. Both directions build a
 * serializer for T whose known types are every type in T's assembly that is assignable to T, plus
 * every [DataContract] type in the contracts assembly. Derived classes therefore round-trip,
 * provided both sides pass the same T.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Linq;
using System.Reflection;


namespace Lanlafen.DORSANEX.Contracts;

public static class DataContractDataSerializer
{
  /// <summary>
  /// Computed once, at type initialization, by scanning the assembly that holds
  /// DriverConfigurationInfo.
  /// </summary>
  private static readonly Type[] contractTypes = typeof (DriverConfigurationInfo).Assembly.GetTypes()
    .Where(x => x.GetCustomAttribute<DataContractAttribute>() != null).ToArray();

  public static byte[] Serialize<T>(T data)
  {
    using (var stream = new MemoryStream()) {
      // The known-type list is rebuilt by reflection on every call.
      var serializer = new DataContractSerializer(typeof (T),
        typeof (T).Assembly.GetTypes().Where(x => typeof (T).IsAssignableFrom(x)).Concat(contractTypes));
      serializer.WriteObject(stream, data);
      return stream.ToArray();
    }
  }

  public static T Parse<T>(byte[] datagram)
  {
    using (var stream = new MemoryStream(datagram)) {
      var serializer = new DataContractSerializer(typeof (T),
        typeof (T).Assembly.GetTypes().Where(x => typeof (T).IsAssignableFrom(x)).Concat(contractTypes));
      return (T) serializer.ReadObject(stream);
    }
  }
}
