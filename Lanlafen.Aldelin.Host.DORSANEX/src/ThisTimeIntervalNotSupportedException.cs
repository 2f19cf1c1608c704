/*
 * Business exception for an unsupported time interval, with its message read from resource key
 * thisTimeIntervalNotSupported.
 */
using DORSANEX.Core.Exceptions;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ThisTimeIntervalNotSupportedException : BusinessException
    {
        public ThisTimeIntervalNotSupportedException() : base(ResourceManager.GetString("thisTimeIntervalNotSupported")) { }
    }
}
