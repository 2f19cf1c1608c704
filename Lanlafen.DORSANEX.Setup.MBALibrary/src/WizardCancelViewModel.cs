/*
 * Final wizard page shown when the installation was interrupted. Its titles format the localized
 * product name into interruption messages, and it exposes the installation log files passed to the
 * constructor as LogList.
 */
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
    public class WizardCancelViewModel : WizardViewModelBase
    {
        public override string ShortTitle => Strings.Str_Cancel_Setup;

        public override string StepTitle => string.Format(Strings.Str_Installation_Of_Product_X_Was_Interrupted, Strings.Str_ProductName);
        
        public override string StepDescription => string.Format(Strings.Str_Installation_Of_Product_X_Was_Interrupted_Description, Strings.Str_ProductName);
        
        public override bool IsFinalStep => true;

        public IEnumerable<LogFile> LogList { get; private set; }

        public WizardCancelViewModel(WizardViewModel wizard, LogFile[] intallationLogs)
            : base(wizard)
        {
            LogList = intallationLogs;
        }
    }
}
