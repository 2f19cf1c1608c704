/*
 * AutoMapper profile that turns a stored XML snapshot into a parameter snapshot configuration. It
 * reuses the base snapshot mapping and fills Items through the nested resolver. ReadPeriod comes
 * from the snapshot's Configuration.
 */
using System;
using System.Linq;
using AutoMapper;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common;
using static DorsanexSnapshotItemType;
using static DorsanexSnapshotType;

public class SiemensOperateBaseMapProfile: Profile
{
  /// <summary>
  /// A missing item list maps to an empty array rather than null.
  /// </summary>
  public class SnapshotItemsResolver: IValueResolver<XmlSnapshot, SiemensOperateSnapshotConfigurationInfo, SnapshotItemDescriptorInfo[]>
  {
    /// <inheritdoc/>
    public SnapshotItemDescriptorInfo[] Resolve(XmlSnapshot source, SiemensOperateSnapshotConfigurationInfo destination, SnapshotItemDescriptorInfo[] destMember, ResolutionContext context)
    {
      if (source.Configuration.Items is null)
        return Array.Empty<SnapshotItemDescriptorInfo>();

      // Items are mapped through the context's mapper as the concrete descriptor type, then upcast
      // one by one so the result is an array of the base element type.
      return context.Mapper.Map<SiemensOperateSnapshotItemDescriptorInfo[]>(source.Configuration.Items).Cast<SnapshotItemDescriptorInfo>().ToArray();
    }
  }

  /// <summary>
  /// The condition on every member means a snapshot of any other type leaves this map's members
  /// unset.
  /// </summary>
  public SiemensOperateBaseMapProfile()
  {
    // general map
    CreateMap<XmlSnapshot, SiemensOperateSnapshotConfigurationInfo>()
      .IncludeBase<XmlSnapshot, SnapshotConfigurationBaseInfo>()
      .ForMember(x => x.Items, opt => opt.MapFrom<SnapshotItemsResolver>())
      .ForMember(x => x.ReadPeriod, opt => opt.MapFrom(xml => xml.Configuration.ReadPeriod))
      .ForAllMembers(x => x.Condition(xml => xml.Type == SiemensParameterRequest));
  }
}
