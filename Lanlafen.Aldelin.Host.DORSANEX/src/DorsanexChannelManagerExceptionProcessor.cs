/*
 * Turns a channel exception into a localized, user-facing exception by testing its message against
 * a fixed list of text patterns. The tests run in order and the first match decides the new
 * exception type and translated text, so a message matching several patterns gets the earliest
 * one. A message that matches nothing comes back as the same exception object. The localizer
 * supplied to the constructor provides every replacement message.
 */
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DORSANEXChannelManagerExceptionProcessor : IChannelExceptionProcessor
{
    private readonly ILocalizationService localizer;

    /// <summary>
    /// Gets its result only from ex.Message. Inner exceptions and the exception's type are not
    /// checked.
    /// </summary>
    public Exception ProcessException(Exception ex)
    {
        Exception result = ex;

        // The three capability checks come before the generic NotSupportedException prefix check.
        // Because of this order, an upload, select or screen-capture message gets its specific
        // text instead of the generic "feature not supported" text.
        if (Contains("ISupportsUploadProgram"))
        {
            result = new NotSupportedException(localizer.Translate(LocalizationResources.channelExceptionMachineDoesNotSupportProgramUpload));
        }
        else if (Contains("ISupportsSelectProgram"))
        {
            result = new NotSupportedException(localizer.Translate(LocalizationResources.channelExceptionMachineDoesNotSupportProgramSelect));
        }
        else if (Contains("SupportsCaptureScreen"))
        {
            result = new NotSupportedException(localizer.Translate(LocalizationResources.channelExceptionMachineDoesNotSupportScreenCapture));
        }
        else if (Starts("System.NotSupportedException:"))
        {
            result = new NotSupportedException(localizer.Translate(LocalizationResources.channelExceptionMachineDoesNotSupportFeature));
        }
        else if (Starts("Lanlafen.DORSANEX.DriverManager.UnavailabilityException:"))
        {
            result = new Exception(localizer.Translate(LocalizationResources.channelExceptionMachineIsNotAvailable));
        }
        else if (Contains("Exception from HRESULT: 0x800404D5"))
        {
            result = new InvalidOperationException(localizer.Translate(LocalizationResources.channelExceptionProgramAlreadyLoaded));
        }
        else if (Contains("CNC is not in automatic mode."))
        {
            result = new InvalidOperationException(localizer.Translate(LocalizationResources.channelExceptionIsNotInAutomateMode));
        }
        else if (Contains("SelectProgram exception: Error HRESULT E_FAIL has been returned from a call to a COM component."))
        {
            result = new InvalidOperationException(localizer.Translate(LocalizationResources.channelExceptionMachineBusyWithCnc));
        }
        else if (Contains("NCUploadException_InvalidNameFormat"))
        {
            result = new InvalidOperationException(localizer.Translate(LocalizationResources.ncUploadExceptionInvalidNameFormat));
        }

        // When no branch matched, result is still the original ex, so callers can compare by
        // reference to see that nothing was mapped.
        return result;

        // These local functions capture ex. String.StartsWith(string) uses the current culture,
        // while String.Contains(string) compares ordinally.
        bool Starts(string pattern)
        {
            return ex.Message.StartsWith(pattern);
        }

        bool Contains(string pattern)
        {
            return ex.Message.Contains(pattern);
        }
    }

    public DORSANEXChannelManagerExceptionProcessor(ILocalizationService localizer)
    {
        this.localizer = localizer;
    }
}
