namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
    /// <summary>
    /// Configuration page for the Messenger service. Its defaults are database DORSANEX.Messenger and
    /// port 6080.
    /// </summary>
    public class MessengerConfigViewModel : ServiceWithDatabaseAndUserViewModel
    {
        public override string StepTitle => Strings.Str_MessengerStepTitle;

        public override string ShortTitle => "Messenger";

        public override string DefaultDatabaseName => @"DORSANEX.Messenger";

        public override string StepDescription => Strings.Str_MessengerDescription;

        public override ushort DefaultPort => 6080;

        public MessengerConfigViewModel(WizardViewModel wizard, IModelWithAccountWebPortDb model)
            : base(wizard, model)
        {
        }
    }
}
