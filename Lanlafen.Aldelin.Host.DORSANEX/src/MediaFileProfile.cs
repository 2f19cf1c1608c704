/*
 * AutoMapper profile that copies the id, file name override, description and required-to-view flag
 * from a media file into its edit model. Any other members follow AutoMapper's default name
 * matching.
 */
using AutoMapper;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class MediaFileProfile : Profile
	{
		public MediaFileProfile()
		{
			CreateMap<MediaFile, MediaFileEditModel>()
				.ForMember(model => model.Id, opt => opt.ResolveUsing(file => file.Id))
				.ForMember(model => model.FileNameOverride, opt => opt.ResolveUsing(file => file.FileNameOverride))
				.ForMember(model => model.Description, opt => opt.ResolveUsing(file => file.Description))
				.ForMember(model => model.IsRequiredToView, opt => opt.ResolveUsing(file => file.IsRequiredToView));
		}
	}
}
