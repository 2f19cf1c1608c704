/*
 * An AutoMapper profile whose empty constructor registers no maps at all.
 */
using AutoMapper;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class OrderProfile : Profile
    {
        public OrderProfile()
        {
        }
    }
}
