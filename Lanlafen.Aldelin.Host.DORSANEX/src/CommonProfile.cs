/*
 * Defines AutoMapper conversions for accepted, undefined and rejected counts between the
 * control-program Quantity data type and QuantityModel in both directions, and one-way from
 * QuantityField to QuantityModel.
 */
using AutoMapper;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class CommonProfile : Profile
{
    public CommonProfile()
    {
        CreateMap<Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram.Quantity, Lanlafen.DORSANEX.Host.Contracts.QuantityModel>()
            .ForMember(x => x.Accepted, opt => opt.ResolveUsing(x => x.Accepted))
            .ForMember(x => x.Undefined, opt => opt.ResolveUsing(x => x.Undefined))
            .ForMember(x => x.Rejected, opt => opt.ResolveUsing(x => x.Rejected));

        // The reverse map builds Quantity through its three-argument constructor, passing
        // Accepted, Undefined and Rejected in that order.
        CreateMap<Lanlafen.DORSANEX.Host.Contracts.QuantityModel, Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram.Quantity>()
            .ConstructUsing(x => new Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram.Quantity(x.Accepted, x.Undefined, x.Rejected));

        // QuantityField gets no reverse map here, so a QuantityModel cannot be mapped back into
        // one.
        CreateMap<QuantityField, Lanlafen.DORSANEX.Host.Contracts.QuantityModel>()
            .ForMember(x => x.Accepted, opt => opt.ResolveUsing(x => x.Accepted))
            .ForMember(x => x.Undefined, opt => opt.ResolveUsing(x => x.Undefined))
            .ForMember(x => x.Rejected, opt => opt.ResolveUsing(x => x.Rejected));
    }
}
