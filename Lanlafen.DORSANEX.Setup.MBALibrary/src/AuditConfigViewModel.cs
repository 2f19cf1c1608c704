namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
    /// <summary>
    /// Configuration page for the Audit service. Its defaults are database DORSANEX.Audit and port 5880.
    /// The short title comes from the model through the base class.
    /// </summary>
    public class AuditConfigViewModel : ServiceWithDatabaseAndUserViewModel
    {
        public override string StepTitle {
            get { return Strings.Str_AuditStepTitle; }
        }

        public override string StepDescription {
            get { return Strings.Str_AuditDescription; }
        }

        public override string DefaultDatabaseName {
            get { return @"DORSANEX.Audit"; }
        }

        public override ushort DefaultPort {
            get { return 5880; }
        }

        public AuditConfigViewModel(WizardViewModel wizard, IModelWithAccountWebPortDb model)
            : base(wizard, model)
        {
        }
    }
}
