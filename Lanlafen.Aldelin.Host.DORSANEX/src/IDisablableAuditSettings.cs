/*
 * Declares audit settings that expose their enabled switch as a boolean setting.
 */
using DORSANEX.Core.Settings.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDisablableAuditSettings
    {
        public IBooleanSetting IsEnabled { get; }
    }
}
